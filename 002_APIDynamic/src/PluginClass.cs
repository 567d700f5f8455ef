/*
 * Decides at startup whether this machine qualifies for the game-summary component and, when it
 * does, keeps per-game highlight settings in the registry in step with game data fetched from the
 * host. MainEntry runs the online support check and runs the file-based one only if the online
 * check does not return supported. Both checkers fill shared static fields (platform flags, market
 * name, model, PCB, VGA IDs) and record their outcome in iStartupError, and notebooks go through a
 * separate hardware test whose answer is cached for the process. A passing machine gets IsRunning
 * set, a first game-data sync, and two WMI registry-change watchers: one re-runs the sync and the
 * other counts match updates through mDataCenter. The host must supply platform data and its
 * callback before MainEntry runs, and Release stops the watchers and releases mDataCenter.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Management;
using System.Runtime.Serialization;
using System.Text;
using Online_GameData = SyncData.DataBase.Online_GameDataV2;

namespace API_Dynamic
{
    /// <summary>
    /// Plugin object driven by the host through IPlugin_SDK. Most of its state is static, so every
    /// instance shares the check results, the cached game data and the offline support list.
    /// </summary>
    public class PluginClass : IPlugin_SDK
    {
        //---->Store online checking support model package data
        private CheckSupported.SupportListPackage _SupportListPackage = null;
        //----->StartupChecker error define
        private const int PELRAVEL_API_CHK_MODEL_SUPPORT = 1;
        /// <summary>
        /// Result codes returned by the two checkers. PELRAVEL_ERR_NOTHING is also the starting
        /// value of iStartupError.
        /// </summary>
        private const int PELRAVEL_ERR_NOTHING = 0;
        private const int PELRAVEL_ERR_LANG_NOT_FIND = 1;
        private const int PELRAVEL_ERR_RESOURCE_NOT_FIND = 2;
        private const int PELRAVEL_ERR_SCREEN_RESOLUTION_NOT_SUPPORT = 3;
        private const int PELRAVEL_ERR_OS_NOT_SUPPORT = 4;
        private const int PELRAVEL_ERR_API_NOT_SUPPORT = 5;
        private const int PELRAVEL_ERR_API_NOT_FIND = 6;
        private const int PELRAVEL_ERR_PLATFORM_NOT_SUPPORT = 7;
        private const int PELRAVEL_ERR_UNKNOWN_OS = 8;
        private const int PELRAVEL_ERR_NO_CONNECTIONS_AVAILABLE = 9;
        /// <summary>
        /// The value 10 also serves as the CPU-generation threshold in Parse and as a generation
        /// result in GetIntelProcessorGeneration. Changing it shifts those tests as well.
        /// </summary>
        private const int PELRAVEL_ERR_SUPPORT_LIST_NOT_FIND = 10;
        /// <summary>
        /// The value 11 is also returned by GetIntelProcessorGeneration as a generation number.
        /// </summary>
        private const int PELRAVEL_ERR_INPUT_PARAMETER_ERROR = 11;
        private const int PELRAVEL_ERR_SUPPORT_LIST_FORMAT = 12;
        /// <summary>
        /// Outcome codes of a completed check. Only PELRAVEL_CHK_SUPPORTED_MODEL, once stored in
        /// iStartupError, makes later checker calls return at once.
        /// </summary>
        private const int PELRAVEL_CHK_SUPPORTED_MODEL = 100;
        private const int PELRAVEL_CHK_NOT_SUPPORTED_MODEL = 101;
        private const int PELRAVEL_CHK_NOT_SUPPORTED_PLATFORM = 102;
        //-----StartupChecker Define
        private static string OverwolfVersion = "Not found!";
        /// <summary>
        /// Both version strings are filled by the snapshot methods from the registry and are used
        /// for logging only.
        /// </summary>
        private static string PELRAVELCompanionVersion = "Not found!";
        /// <summary>
        /// Holds the last decision recorded by a checker. A stored supported result short-circuits
        /// both checkers, while a stored not-supported result is recomputed on the next call.
        /// </summary>
        private static int iStartupError = PELRAVEL_ERR_NOTHING;
        /// <summary>
        /// The platform strings are copied from DataCenter.PlatformInfo by each checker call and
        /// then read by the comparisons and the snapshot logs.
        /// </summary>
        private static string sManufacturer = "";
        /// <summary>
        /// These flags are set from Platform_Type: 2 sets bIsSPB and 1 sets bIsNB, and the online
        /// checker also sets bIsMB for 3.
        /// </summary>
        private static bool bIsSPB = false;
        private static bool bIsNB = false;
        private static bool bIsMB = false;
        private static string sMKT = "";
        private static string sModel = "";
        private static string sPCB = "";
        /// <summary>
        /// Hardware IDs of the reported VGA devices. Each checker call appends to this list, and
        /// every VGA match and snapshot walks the whole list.
        /// </summary>
        private static List<string> sVGA = new List<string>();
        /// <summary>
        /// Offline support list. It stays null until CheckSupported parses the cfg file, and
        /// SnapShotParameter reports it as Null until then.
        /// </summary>
        private static SupportList SupportModelList = null;
        //------->Use for support list comparison
        private static string sCurrentPath = String.Format(@"{0}Game_Summary", AppDomain.CurrentDomain.BaseDirectory);
        /// <summary>
        /// On a 64-bit OS, ProgramW6432 gives the native Program Files folder even to a 32-bit
        /// process. Otherwise ProgramFiles is used. The path is logged only.
        /// </summary>
        private static string sProgramFilePath = String.Format(@"{0}", Environment.Is64BitOperatingSystem ? Environment.GetEnvironmentVariable("ProgramW6432") : Environment.GetEnvironmentVariable("ProgramFiles"));
        //------
        public static readonly string sAppVersion = String.Concat(System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major.ToString(), ".",
                                            System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString(), ".",
                                            System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build.ToString(), ".",
                                            System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Revision.ToString().PadLeft(2, '0'));
        /// <summary>
        /// The game list that has been support
        /// </summary>
        /// <remarks>
        /// * The first STRING refers to GUID of each generic game gets from OW DB
        /// * And the second refers to the game ID and name
        /// </remarks>
        public static Dictionary<string, GameInfo> dicSupportGameInfos = new Dictionary<string, GameInfo>
        {
            { "95324862-6f3f-47ab-a988-a97cae784162", new GameInfo("21216", "Fortnite") },
            { "95324862-6f3f-47ab-a988-a97cae784163", new GameInfo("21566", "Apex Legends") },
            { "95324862-6f3f-47ab-a988-a97cae784164", new GameInfo("5426", "League of Legends") },
            { "95324862-6f3f-47ab-a988-a97cae784166", new GameInfo("21640", "Valorant") },
            { "95324862-6f3f-47ab-a988-a97cae784167", new GameInfo("10906", "PLAYERUNKNOWN'S BATTLEGROUNDS") },
            { "95324862-6f3f-47ab-a988-a97cae784169", new GameInfo("10844", "Overwatch") },
            { "95324862-6f3f-47ab-a988-a97cae78416a", new GameInfo("10624", "Heroes of the Storm") },
            { "95324862-6f3f-47ab-a988-a97cae78416b", new GameInfo("10826", "Tom Clancy's Rainbow Six Siege") },
            { "95324862-6f3f-47ab-a988-a97cae78416c", new GameInfo("7314", "Dota 2") }
        };
        /// <summary>
        /// Holds the same nine pairs as dicSupportGameInfos in reverse, mapping game ID to GUID. An
        /// entry added to one dictionary needs its mirror in the other for lookups in both
        /// directions to agree.
        /// </summary>
        public static Dictionary<string, string> dicSupportGameIDs = new Dictionary<string, string>
        {
            { "21216", "95324862-6f3f-47ab-a988-a97cae784162" },
            { "21566", "95324862-6f3f-47ab-a988-a97cae784163" },
            { "5426", "95324862-6f3f-47ab-a988-a97cae784164" },
            { "21640", "95324862-6f3f-47ab-a988-a97cae784166" },
            { "10906", "95324862-6f3f-47ab-a988-a97cae784167" },
            { "10844", "95324862-6f3f-47ab-a988-a97cae784169" },
            { "10624", "95324862-6f3f-47ab-a988-a97cae78416a" },
            { "10826", "95324862-6f3f-47ab-a988-a97cae78416b" },
            { "7314", "95324862-6f3f-47ab-a988-a97cae78416c" }
        };

        /// <summary>
        /// Registry watchers
        /// </summary>
        private ManagementEventWatcher GamesDataWatcher;
        /// <summary>
        /// Both watchers are created by MainEntry only on a supported machine and stay null
        /// otherwise, which Release checks before stopping them.
        /// </summary>
        private ManagementEventWatcher CollectionDataWatcher;

        /// <summary>
        /// Game data support from GCS
        /// </summary>
        public static MiscellaneousDataCenter mDataCenter = null;
        /// <summary>
        /// Last payload from the host that deserialized successfully. updateGameData replaces it
        /// each time parsing succeeds.
        /// </summary>
        public static Online_GameData gameData = null;
        /// <summary>
        /// -1 means the payload had no "Game Highlight" option. updateGameData skips the per-game
        /// sync while the value stays -1.
        /// </summary>
        public static int iGameHighlightOptionIndex = -1;
        #region IPlugin_SDK implementation

        /// <summary>
        /// Component ID register
        /// </summary>
        /// <param name="ID">Component ID</param>
        public void ComponentID(int ID)
        {
            // Stored in the shared DataCenter for use outside this class.
            DataCenter.ComponentID = ID;
        }

        /// <summary>
        /// Component Name Registry
        /// </summary>
        /// <returns>Component Name</returns>
        /// <remarks>The name should be unique.</remarks>
        public String ComponentName()
        {
            // The name comes from DataCenter, so its uniqueness has to be kept there.
            return DataCenter.ComponentName;
        }

        /// <summary>
        /// To set component's display name
        /// </summary>
        /// <returns>String Array - [NO].[Language]</returns>
        public String[] DisplayName()
        {
            return DataCenter.DisplayName;
        }

        /// <summary>
        /// The entry will catch all of input from UI
        /// </summary>
        /// <returns>Entry boot up status</returns>
        public int MainEntry()
        {
            // Only UI platform 1 runs the component. Any other value returns 0 before any check or
            // registry access.
            if (DataCenter.PlatformInfo.UI_Platform != 1)
            {
                return 0; //exit
            }

            // The language ID is logged so that the LCID condition below can be traced in the log.
            Log.LibLogWriter(String.Format("System default language ID is {0}", DataCenter.PlatformInfo.OS_LCID.ToString()), false);

            // The || is evaluated left to right, so the offline checker runs only when the online
            // one returns anything but supported. A machine whose OS_LCID equals 2052 takes the
            // else branch even when it is supported.
            if (((CheckSupportedOnline(1) == PELRAVEL_CHK_SUPPORTED_MODEL) || CheckSupported(1) == PELRAVEL_CHK_SUPPORTED_MODEL)
                && DataCenter.PlatformInfo.OS_LCID != 2052)
            {
                // IsRunning is set to 1 only when it reads 0. A missing value reads as null and is
                // left as it is.
                object objTemp = RegistryReadValue(RegistryHive.LocalMachine,
                                    DataCenter.PlatformInfo.Path_Reg_Root + @"\Component\Game_Summary\Service",
                                    "IsRunning", RegistryView.Registry32);
                if (objTemp != null && Convert.ToInt32(objTemp) == 0)
                {
                    RegistryWriteValue(RegistryHive.LocalMachine,
                                    DataCenter.PlatformInfo.Path_Reg_Root + @"\Component\Game_Summary\Service",
                                    "IsRunning", 1, RegistryValueKind.DWord, RegistryView.Registry32);
                }
                // This first sync runs before the watcher exists, so settings already present are
                // applied without waiting for a change event.
                updateGameData();

                // A failure to build or start the watcher is only logged. The component still
                // starts, but later changes to the GameData Settings value are not picked up.
                try
                {
                    // WQL string literals treat the backslash as an escape, so the root path's
                    // single backslashes are doubled and the literal parts use \\. KeyPath is
                    // relative to the hive named in Hive, matching how Path_Reg_Root is used with
                    // RegistryHive.LocalMachine elsewhere.
                    WqlEventQuery GamesDataQuery = new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' " +
                        @"AND KeyPath='" + DataCenter.PlatformInfo.Path_Reg_Root.Replace(@"\", @"\\") + @"\\Component\\Base Module\\GameData' AND ValueName='Settings'");
                    GamesDataWatcher = new ManagementEventWatcher(GamesDataQuery);
                    GamesDataWatcher.EventArrived += new EventArrivedEventHandler(GamesDataWatcher_EventArrived);
                    GamesDataWatcher.Start();
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(String.Format("Registry Games Watcher Create Failed! {0}", ex.Message), true);
                }

                // mDataCenter is created before the collection watcher starts, so that watcher's
                // handler finds it non-null.
                mDataCenter = new MiscellaneousDataCenter();

                try
                {
                    // Watches the OutputCollectionUpdate value under the component's Service key,
                    // the same key that holds IsRunning and Input.
                    WqlEventQuery CollectionDataQuery = new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' " +
                        @"AND KeyPath='" + DataCenter.PlatformInfo.Path_Reg_Root.Replace(@"\", @"\\") + @"\\Component\\Game_Summary\\Service' AND ValueName='OutputCollectionUpdate'");
                    CollectionDataWatcher = new ManagementEventWatcher(CollectionDataQuery);
                    CollectionDataWatcher.EventArrived += new EventArrivedEventHandler(CollectionDataWatcher_EventArrived);
                    CollectionDataWatcher.Start();
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(String.Format("Registry Collection Watcher Create Failed! {0}", ex.Message), true);
                }
                // Returning 1 tells the host the component booted. Watcher failures above do not
                // change this result.
                return 1;
            }
            else
            {
                // An unsupported or excluded machine gets IsRunning cleared to 0 when it holds any
                // positive value. A missing value is left alone.
                object objTemp = RegistryReadValue(RegistryHive.LocalMachine,
                                    DataCenter.PlatformInfo.Path_Reg_Root + @"\Component\Game_Summary\Service",
                                    "IsRunning", RegistryView.Registry32);
                if (objTemp != null && Convert.ToInt32(objTemp) > 0)
                {
                    RegistryWriteValue(RegistryHive.LocalMachine,
                                    DataCenter.PlatformInfo.Path_Reg_Root + @"\Component\Game_Summary\Service",
                                    "IsRunning", 0, RegistryValueKind.DWord, RegistryView.Registry32);
                }
                // Returning 0 tells the host not to keep the component running. No watcher or data
                // center is created on this path.
                return 0;
            }
        }

        /// <summary>
        /// Any change to the GameData Settings value triggers a re-read of the whole payload
        /// through updateGameData, not just the changed part.
        /// </summary>
        private void GamesDataWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            updateGameData();
        }

        /// <summary>
        /// Counts a match update each time the Service key's OutputCollectionUpdate value changes
        /// to a text whose first segment mentions update-match.
        /// </summary>
        private void CollectionDataWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            object objTemp = RegistryReadValue(RegistryHive.LocalMachine,
                DataCenter.PlatformInfo.Path_Reg_Root + @"\Component\Game_Summary\Service",
                "OutputCollectionUpdate", RegistryView.Registry32);
            // The value is read and cast as a string. A missing value ends the handler without
            // counting.
            if(objTemp != null)
            {
                string[] sTemp = ((String)objTemp).Split('_');
                // The text is split on underscores and only the first segment is tested,
                // case-insensitively. For example, "update-match_7" splits into "update-match" and
                // "7" and counts, while "score_update-match" does not.
                if(sTemp.Length > 0 && sTemp[0].IndexOf("update-match", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    if(mDataCenter != null)
                    {
                        // Each qualifying change passes "9a" and 1 to DataCount. A change that
                        // arrives while mDataCenter is still null is dropped.
                        mDataCenter.DataCount("9a",1);
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the game list from the host and, for every supported GUID found installed, makes
        /// the registry IsEnable flag and the highlight service follow that game's "Game Highlight"
        /// option. Called once by MainEntry and again on every GameData change event.
        /// </summary>
        public void updateGameData()
        {
            // Requests game data from the Base Module through the host callback stored by
            // Transfer_ToAPI. A null reply ends the sync with nothing changed.
            byte[] payload = DataCenter.Transfer_ToAPI("Base Module", new byte[] { 0, 1 });
            if (payload != null)
            {
                string sData = Encoding.UTF8.GetString(payload).Trim();
                // The trimmed payload must be non-empty and contain a "}" to be parsed. An empty
                // or brace-free reply is ignored.
                if (sData != "" && sData != String.Empty && sData.IndexOf("}", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    try
                    {
                        gameData = C_JSON.JSONDeSerializer<Online_GameData>(sData);
                        Log.LibLogWriter(sData, false);
                    }
                    catch (Exception ex)
                    {
                        // If deserialization throws, the error is logged and gameData keeps the
                        // result of the last successful call, which the steps below then use.
                        Log.LibLogWriter(ex.Message, true);
                    }
                    if (gameData != null)
                    {
                        // The index is reset before the search, so an option missing from a new
                        // payload does not leave an index from an older one.
                        iGameHighlightOptionIndex = -1;
                        if (gameData.List_Option != null)
                        {
                            for (int x = 0; x < gameData.List_Option.Count; x++)
                            {
                                // The last option titled "Game Highlight" wins. The index is
                                // found again for each payload and stays -1 when the option is
                                // missing.
                                if ((gameData.List_Option.ElementAt(x)).Title == "Game Highlight")
                                {
                                    iGameHighlightOptionIndex = x;
                                    Log.LibLogWriter(String.Format("GameHighlightOptionIndex = {0}", iGameHighlightOptionIndex.ToString()), false);
                                }
                            }
                        }
                        // Nothing is synced until the option index is known and the payload lists
                        // at least one game.
                        if (iGameHighlightOptionIndex >= 0 && gameData.List_GameData != null && gameData.List_GameData.Count > 0)
                        {
                            // The outer loop walks the supported GUIDs in dictionary order. The
                            // inner loop finds installed entries with that GUID, so a GUID listed
                            // twice in the payload is handled twice.
                            for (int i = 0; i < dicSupportGameInfos.Count; i++)
                            {
                                for (int j = 0; j < gameData.List_GameData.Count; j++)
                                {
                                    if (gameData.List_GameData.ElementAt(j).Installed && gameData.List_GameData.ElementAt(j).GUID != null)
                                    {
                                        if (gameData.List_GameData.ElementAt(j).GUID == dicSupportGameInfos.ElementAt(i).Key)
                                        {
                                            // Convert.ToInt32 turns a missing IsEnable value
                                            // (null) into 0, so a game without the key counts as
                                            // disabled.
                                            bool bEnable = (Convert.ToInt32(RegistryReadValue(RegistryHive.LocalMachine,
                                                DataCenter.PlatformInfo.Path_Reg_Root + @"\Component\Game_Summary\Settings\Games\" + dicSupportGameInfos.ElementAt(i).Key,
                                                "IsEnable", RegistryView.Registry32)) > 0);
                                            // The registry and the service are touched only when
                                            // the stored flag differs from the game's highlight
                                            // option. For example, IsEnable 0 with Option[index]
                                            // true writes 1 and sends an enable message, while
                                            // equal values do nothing.
                                            if (gameData.List_GameData.ElementAt(j).Option != null && bEnable != gameData.List_GameData.ElementAt(j).Option[iGameHighlightOptionIndex])
                                            {
                                                if (gameData.List_GameData.ElementAt(j).Option[iGameHighlightOptionIndex])
                                                {
                                                    RegistryWriteValue(
                                                        RegistryHive.LocalMachine,
                                                        DataCenter.PlatformInfo.Path_Reg_Root + @"\Component\Game_Summary\Settings\Games\" + dicSupportGameInfos.ElementAt(i).Key,
                                                        "IsEnable", 1, RegistryValueKind.DWord, RegistryView.Registry32);
                                                    // The message always sets video_capture_enable to
                                                    // true. Only video_capture_game_enable carries the
                                                    // per-game choice, keyed by the game ID taken from
                                                    // dicSupportGameInfos.
                                                    SetGameHighlightServiceInput(new inputData()
                                                    {
                                                        messageType = Enum.GetName(typeof(messageType), messageType.VIDEO_SETTING_ENABLE),
                                                        video_capture_enable = true,
                                                        video_capture_game_id = dicSupportGameInfos.ElementAt(i).Value.game_id,
                                                        video_capture_game_enable = true
                                                    });
                                                }
                                                else
                                                {
                                                    // The disable path mirrors the enable path, writing
                                                    // 0 and sending false for the game.
                                                    RegistryWriteValue(
                                                        RegistryHive.LocalMachine,
                                                        DataCenter.PlatformInfo.Path_Reg_Root + @"\Component\Game_Summary\Settings\Games\" + dicSupportGameInfos.ElementAt(i).Key,
                                                        "IsEnable", 0, RegistryValueKind.DWord, RegistryView.Registry32);
                                                    SetGameHighlightServiceInput(new inputData()
                                                    {
                                                        messageType = Enum.GetName(typeof(messageType), messageType.VIDEO_SETTING_ENABLE),
                                                        video_capture_enable = true,
                                                        video_capture_game_id = dicSupportGameInfos.ElementAt(i).Value.game_id,
                                                        video_capture_game_enable = false
                                                    });
                                                }
                                            }    
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Release all of objects
        /// </summary>
        public void Release()
        {
            // Each watcher is stopped and disposed in its own try block, so a failure on one does
            // not skip the other or the data-center release.
            if (GamesDataWatcher != null)
            {
                try
                {
                    GamesDataWatcher.Stop();
                    GamesDataWatcher.Dispose();
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(String.Format("Registry Games Watcher Release Failed! {0}", ex.Message), true);
                }
            }

            if (CollectionDataWatcher != null)
            {
                try
                {
                    CollectionDataWatcher.Stop();
                    CollectionDataWatcher.Dispose();
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(String.Format("Registry Collection Watcher Release Failed! {0}", ex.Message), true);
                }
            }

            if(mDataCenter != null)
            {
                // mDataCenter is released last, after both watchers have stopped raising the
                // events whose handlers use it.
                mDataCenter.Release();
            }
        }

        /// <summary>
        /// Receive the structure data from API connector
        /// </summary>
        /// <param name="PlatformInfo"/>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // MainEntry, both checkers and every registry path built from Path_Reg_Root read this
            // struct, so the host has to supply it before calling MainEntry.
            DataCenter.PlatformInfo = PlatformInfo;
        }

        /// <summary>
        /// Receive the command string from API connector
        /// </summary>
        /// <param name="SourceData"/>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // Commands are answered by C_Feedback. Nothing in this class inspects them.
            return C_Feedback.DataResponse(SourceData);
        }


        /// <summary>
        /// Request another callback function through API connector
        /// </summary>
        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            // updateGameData calls this handler to fetch game data, so it has to be set before
            // MainEntry reaches its first sync.
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }

        /// <summary>
        /// Told the USB event status if via the USB insert or remove with specific ID.
        /// </summary>
        /// <remarks>
        /// According to the sequence of notifications from Windows, 
        /// make sure the device must plug out first and plug in for the next.
        /// </remarks>
        public void USB_Event_Arrived(USBEventType EventType, String DeviceID)
        {
        }

        /// <summary>
        /// Told the power event status if via the power adapter plug in or plug out.
        /// </summary>
        /// <remarks>
        /// According to the sequence of notifications from Windows, 
        /// make sure the adapter must plug out first and plug in for the next.
        /// </remarks>
        public void Power_Event_Arrived(PowerEventType EventType)
        {
        }

        /// <summary>
        /// Told the process event status
        /// </summary>
        public void ProcessChange_Event_Arrived(String Type, String Process_Name, int Process_ID)
        {
        }

        public void SetupNBService(bool IsInstall)
        {
        }
        #endregion
        #region Startup Checker functions
        /// <summary>
        /// Start up check model support or error handle.
        /// </summary>
        /// <param name="iCheckType"></param>
        /// <returns></returns>
        public int CheckSupported(int iCheckType)
        {
            // Offline check. It fills the shared platform fields and sends a notebook with a known
            // manufacturer to IsSupport. Otherwise it matches the machine against the
            // Base64-wrapped JSON list in Game_Summary\API_Game_Summary.cfg, where the first
            // matching entry returns supported.
            Log.LibLogWriter(String.Format("CheckSupported!"), false);

            // Only check type 1 is accepted. Any other value returns
            // PELRAVEL_ERR_INPUT_PARAMETER_ERROR without touching the shared fields.
            if (iCheckType == PELRAVEL_API_CHK_MODEL_SUPPORT)
            {
                // A supported result recorded by either checker is final. A not-supported result
                // does not stop the check from running again.
                if (iStartupError == PELRAVEL_CHK_SUPPORTED_MODEL)
                {
                    Log.LibLogWriter("Check supported = true! (1)", false);
                    return (PELRAVEL_CHK_SUPPORTED_MODEL);
                }
                try
                {
                    //---------->Check MB vs SPB
                    if (DataCenter.PlatformInfo.Platform_Type == 2)
                        bIsSPB = true;
                    else
                        bIsSPB = false;
                    bIsNB = (DataCenter.PlatformInfo.Platform_Type == 1);

                    //-------->Check support list
                    sMKT = DataCenter.PlatformInfo.MKT;
                    sModel = DataCenter.PlatformInfo.Model;
                    sPCB = DataCenter.PlatformInfo.PCB_Ver;
                    sManufacturer = DataCenter.PlatformInfo.Platform_Manufacturer;
                    //----->Get VGA relative informations
                    for (int x = 0; x < DataCenter.PlatformInfo.VGA_Information.Count<Struct_VGA_Information>(); x++)
                        sVGA.Add(DataCenter.PlatformInfo.VGA_Information[x].HardwareID);
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(String.Format("Registry resource get failed! (1) <{0}>", ex.Message), true);
                    // A failure while copying platform data returns PELRAVEL_ERR_RESOURCE_NOT_FIND
                    // and leaves iStartupError unchanged.
                    return (PELRAVEL_ERR_RESOURCE_NOT_FIND);
                }
                //-----Check NB via International model code string first.
                if(bIsNB && sMKT != null && sMKT!="" &&
                    sManufacturer != null && sManufacturer != "" &&
                    (sManufacturer.IndexOf("SYVANO", StringComparison.InvariantCultureIgnoreCase) >= 0 || 
                    sManufacturer.Equals("PELRAVEL", StringComparison.InvariantCultureIgnoreCase)))
                {
                    // A notebook qualifies for this path when it has a market name and its
                    // manufacturer contains the first name or equals the second. IsSupport then
                    // decides alone and the list file is never read. IsSupport caches its answer,
                    // so whichever checker reaches it first fixes the result for both.
                    if (IsSupport())
                    {
                        iStartupError = PELRAVEL_CHK_SUPPORTED_MODEL;
                        Log.LibLogWriter(String.Format("Check supported = true! (1) <NB : {0}>", sMKT), false);
                        SnapShotParameter();
                        return (PELRAVEL_CHK_SUPPORTED_MODEL);
                    }
                    else
                    {
                        iStartupError = PELRAVEL_CHK_NOT_SUPPORTED_MODEL;
                        Log.LibLogWriter(String.Format("Check supported = false! (1) <NB : {0}>", sMKT), false);
                        SnapShotParameter();
                        return (PELRAVEL_CHK_NOT_SUPPORTED_MODEL);
                    }
                }

                try
                {
                    // Empty fields are only logged and checking continues. A null field that later
                    // reaches a comparison raises an exception, which is caught as not supported.
                    if (sModel == null || sModel == "" || sMKT == null || sMKT == "" || sPCB == null || sPCB == ""
                        || sManufacturer == null || sManufacturer == "")
                    {
                        Log.LibLogWriter("Market Name or Model or PCB or Manufacturer are empty! (1)", true);
                        SnapShotParameter();
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(String.Format("Market Name or Model or PCB or Manufacturer has illegal character! (1) <{0}>", ex.Message), true);
                    return (PELRAVEL_CHK_NOT_SUPPORTED_MODEL);
                }
                //---->Open Support List file
                String sPath = String.Format(@"{0}\Game_Summary\{1}.cfg", AppDomain.CurrentDomain.BaseDirectory, "API_Game_Summary");
                // A missing list file returns PELRAVEL_ERR_SUPPORT_LIST_NOT_FIND without recording
                // a result in iStartupError.
                if (System.IO.File.Exists(sPath))
                {
                    // The full text is kept so decoded entries can be put back in place. The lines
                    // are read separately to find the encoded ones.
                    string sData = System.IO.File.ReadAllText(sPath);
                    //----->Decode content
                    //-------->Get base64 string in list
                    String[] temp_List = System.IO.File.ReadAllLines(sPath);
                    try
                    {
                        // Only the lines strictly between the one containing the LIST opener and
                        // the one containing ]} are decoded. The closing test runs before decoding
                        // and the opening test after it, so neither marker line is treated as
                        // Base64.
                        Boolean strProcess_Flag = false;
                        foreach (String strArchitecture in temp_List)
                        {
                            if (strArchitecture.IndexOf("]}") >= 0)
                            {
                                strProcess_Flag = false;
                            }
                            if (strProcess_Flag)
                            {
                                // Commas are stripped before decoding, then every occurrence of
                                // the token in the full text is replaced by its UTF-8 decoding.
                                // The commas separating array items therefore stay in sData.
                                string strX = strArchitecture.Replace(",", "");
                                sData = sData.Replace(strX, Encoding.UTF8.GetString(Convert.FromBase64String(strX)));
                            }
                            if (strArchitecture.IndexOf(@"""LIST"" : [") >= 0)
                            {
                                strProcess_Flag = true;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any encoded line that is not valid Base64 ends the check with
                        // PELRAVEL_ERR_SUPPORT_LIST_FORMAT.
                        Log.LibLogWriter(String.Format("Support list format failed! (1) <{0}>", ex.Message), true);
                        return (PELRAVEL_ERR_SUPPORT_LIST_FORMAT);
                    }
                    try
                    {
                        // The decoded text must be JSON whose keys match the DataMember names of
                        // SupportList and ModelList. A parse failure returns the same format code.
                        SupportModelList = JsonDeserialize<SupportList>(sData);
                    }
                    catch (Exception ex)
                    {
                        Log.LibLogWriter(String.Format("Support list deserialize failed! (1) <{0}>", ex.Message), true);
                        return (PELRAVEL_ERR_SUPPORT_LIST_FORMAT);
                    }
                    try
                    {
                        //----->Step 3 - Check manufacturer string
                        for (int x = 0; x < SupportModelList.models.Count; x++)
                        {
                            //-----Check SPB
                            if (bIsSPB)
                            {
                                //-----Check Model string
                                if (sManufacturer != "" &&
                                    (sManufacturer.IndexOf("SYVANO", StringComparison.InvariantCultureIgnoreCase) >= 0 ||
                                    sManufacturer.Equals("PELRAVEL", StringComparison.InvariantCultureIgnoreCase)))
                                {
                                    //----->Step 1 - Check MKT name
                                    if (sMKT != "" && SupportModelList.models[x].spb != null && MarketNameCompare(sMKT, SupportModelList.models[x].spb))
                                    {
                                        // On an SPB machine with a qualifying manufacturer, a
                                        // market name that MarketNameCompare matches to the
                                        // entry's SPB text is supported.
                                        iStartupError = PELRAVEL_CHK_SUPPORTED_MODEL;
                                        Log.LibLogWriter(String.Format("Check supported = true! (1) <CND : {0}>", sMKT), false);
                                        SnapShotParameter();
                                        return (PELRAVEL_CHK_SUPPORTED_MODEL);
                                    }
                                }
                                // For SPB machines the VGA test runs whatever the manufacturer,
                                // after the market-name test on the same entry.
                                if (SupportModelList.models[x].vga != null)
                                {
                                    foreach (String strVGA in sVGA)
                                    {
                                        // Each collected hardware ID is tested for containing the
                                        // entry's VGA text, case-insensitively. An entry whose VGA
                                        // is present but empty matches any reported ID, because
                                        // IndexOf of an empty string returns 0.
                                        if (strVGA.IndexOf(SupportModelList.models[x].vga, StringComparison.InvariantCultureIgnoreCase) >= 0)
                                        {
                                            iStartupError = PELRAVEL_CHK_SUPPORTED_MODEL;
                                            Log.LibLogWriter(String.Format("Check supported = true! (1) <CND-VGA : {0}>", strVGA), false);
                                            SnapShotParameter();
                                            return (PELRAVEL_CHK_SUPPORTED_MODEL);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //------PELRAVEL_API_CHK_MODEL_SUPPORT
                                
                                if (SupportModelList.models[x].vga != null)
                                {
                                    // On a non-SPB machine, an entry with a VGA value is judged by
                                    // VGA alone and its board fields are skipped.
                                    foreach (String strVGA in sVGA)
                                    {
                                        if (strVGA.IndexOf(SupportModelList.models[x].vga, StringComparison.InvariantCultureIgnoreCase) >= 0)
                                        {
                                            iStartupError = PELRAVEL_CHK_SUPPORTED_MODEL;
                                            Log.LibLogWriter(String.Format("Check supported = true! (1) <VGA : {0}>", strVGA), false);
                                            SnapShotParameter();
                                            return (PELRAVEL_CHK_SUPPORTED_MODEL);
                                        }
                                    }
                                }
                                else
                                {
                                    // A board match needs a qualifying manufacturer, the entry's
                                    // MB text inside the model, and the entry's PCB text at the
                                    // very start of the PCB version. For example, model "MS-1234"
                                    // with PCB "1.0" matches MB "1234" and PCB "1", but PCB "0"
                                    // fails because its IndexOf is 2, not 0.
                                    if (sManufacturer != "" &&
                                        (sManufacturer.IndexOf("SYVANO", StringComparison.InvariantCultureIgnoreCase) >= 0 ||
                                        sManufacturer.Equals("PELRAVEL", StringComparison.InvariantCultureIgnoreCase)))
                                    {
                                        //-----Check Model string
                                        if (sModel != "" && SupportModelList.models[x].mb != null && sModel.IndexOf(SupportModelList.models[x].mb, StringComparison.InvariantCultureIgnoreCase) >= 0
                                            && sPCB != "" && (SupportModelList.models[x].pcb != null && sPCB.IndexOf(SupportModelList.models[x].pcb, StringComparison.InvariantCultureIgnoreCase) == 0))
                                        {
                                            //------Extend to deny market name
                                            if (sMKT == null || SupportModelList.models[x].mktdeny == null || sMKT.IndexOf(SupportModelList.models[x].mktdeny, StringComparison.InvariantCultureIgnoreCase) < 0)
                                            {
                                                //---->Return false if mk.name script is not matched.
                                                if (SupportModelList.models[x].mkt != null)
                                                {
                                                    // The entry's MKTDeny text must not occur in the
                                                    // market name. After that, an MKT value, when
                                                    // present, must occur in it case-insensitively. With
                                                    // no MKT value, the board match alone is enough.
                                                    if (sMKT != "" && sMKT.IndexOf(SupportModelList.models[x].mkt, StringComparison.InvariantCultureIgnoreCase) >= 0)
                                                    {
                                                        iStartupError = PELRAVEL_CHK_SUPPORTED_MODEL;
                                                        Log.LibLogWriter(String.Format("Check supported = true! (1) <MB : {0} (MS-{1})>", sMKT, sModel), false);
                                                        SnapShotParameter();
                                                        return (PELRAVEL_CHK_SUPPORTED_MODEL);
                                                    }
                                                }
                                                else
                                                {
                                                    iStartupError = PELRAVEL_CHK_SUPPORTED_MODEL;
                                                    Log.LibLogWriter(String.Format("Check supported = true! (1) <MB : {0} (MS-{1})>", sMKT, sModel), false);
                                                    SnapShotParameter();
                                                    return (PELRAVEL_CHK_SUPPORTED_MODEL);

                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception during comparison, such as one raised by a null field,
                        // returns not supported without recording it in iStartupError.
                        Log.LibLogWriter(String.Format("Support list compare failed! (1) <{0}>", ex.Message), true);
                        return (PELRAVEL_CHK_NOT_SUPPORTED_MODEL);
                    }

                    // No entry matched, so the result is recorded, logged and followed by a
                    // snapshot.
                    iStartupError = PELRAVEL_CHK_NOT_SUPPORTED_MODEL;
                    Log.LibLogWriter(String.Format("Check supported = false! (1) <MB : {0} (MS-{1})>", sMKT, sModel), false);
                    SnapShotParameter();
                    return (PELRAVEL_CHK_NOT_SUPPORTED_MODEL);
                }
                else
                {
                    Log.LibLogWriter("Support list not found! (1)", true);
                    SnapShotParameter();
                    return (PELRAVEL_ERR_SUPPORT_LIST_NOT_FIND);
                }
            }
            else
            {
                // The check type is rejected before any platform data is read.
                Log.LibLogWriter(String.Format("Check API input parameter failed! ({0})", iCheckType.ToString()), true);
                return (PELRAVEL_ERR_INPUT_PARAMETER_ERROR);
            }
        }

        public int CheckSupportedOnline(int iCheckType)
        {
            // Online variant of the check. It uses the same shared fields and notebook path, but
            // the list comes from Game Summary.dat under Path_DC_Data through
            // CheckSupported.GetSupportListPackage. The list is kept in _SupportListPackage for
            // the online snapshot.
            Log.LibLogWriter(String.Format("CheckSupportedOnline!"), false);

            if (iCheckType == PELRAVEL_API_CHK_MODEL_SUPPORT)
            {
                if (iStartupError == PELRAVEL_CHK_SUPPORTED_MODEL)
                {
                    Log.LibLogWriter("Check supported = true! (1)", false);
                    return (PELRAVEL_CHK_SUPPORTED_MODEL);
                }
                try
                {
                    //---------->Check MB vs SPB
                    bIsSPB = DataCenter.PlatformInfo.Platform_Type == 2;
                    bIsNB = DataCenter.PlatformInfo.Platform_Type == 1;
                    // bIsMB is set only in this checker.
                    bIsMB = DataCenter.PlatformInfo.Platform_Type == 3;

                    //-------->Check support list
                    sMKT = DataCenter.PlatformInfo.MKT;
                    sModel = DataCenter.PlatformInfo.Model;
                    sPCB = DataCenter.PlatformInfo.PCB_Ver;
                    sManufacturer = DataCenter.PlatformInfo.Platform_Manufacturer;
                    //----->Get VGA relative informations
                    for (int x = 0; x < DataCenter.PlatformInfo.VGA_Information.Count<Struct_VGA_Information>(); x++)
                        sVGA.Add(DataCenter.PlatformInfo.VGA_Information[x].HardwareID);
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(String.Format("Registry resource get failed! (1) <{0}>", ex.Message), true);
                    return (PELRAVEL_ERR_RESOURCE_NOT_FIND);
                }
                //-----Check NB via International model code string first.
                if (bIsNB && sMKT != null && sMKT != "" &&
                    sManufacturer != null && sManufacturer != "" &&
                    (sManufacturer.IndexOf("SYVANO", StringComparison.InvariantCultureIgnoreCase) >= 0 ||
                    sManufacturer.Equals("PELRAVEL", StringComparison.InvariantCultureIgnoreCase)))
                {
                    // IsSupport returns the cached answer if the offline checker already reached
                    // it.
                    if (IsSupport())
                    {
                        iStartupError = PELRAVEL_CHK_SUPPORTED_MODEL;
                        Log.LibLogWriter(String.Format("Check supported = true! (1) <NB : {0}>", sMKT), false);
                        SnapShotParameterOnline();
                        return (PELRAVEL_CHK_SUPPORTED_MODEL);
                    }
                    else
                    {
                        iStartupError = PELRAVEL_CHK_NOT_SUPPORTED_MODEL;
                        Log.LibLogWriter(String.Format("Check supported = false! (1) <NB : {0}>", sMKT), false);
                        SnapShotParameterOnline();
                        return (PELRAVEL_CHK_NOT_SUPPORTED_MODEL);
                    }
                }

                try
                {
                    if (sModel == null || sModel == "" || sMKT == null || sMKT == "" || sPCB == null || sPCB == ""
                        || sManufacturer == null || sManufacturer == "")
                    {
                        Log.LibLogWriter("Market Name or Model or PCB or Manufacturer are empty! (1)", true);
                        SnapShotParameterOnline();
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(String.Format("Market Name or Model or PCB or Manufacturer has illegal character! (1) <{0}>", ex.Message), true);
                    // An exception while testing the fields returns not supported at once.
                    return (PELRAVEL_CHK_NOT_SUPPORTED_MODEL);
                }
                //---->Open Support List file
                if (System.IO.File.Exists(DataCenter.PlatformInfo.Path_DC_Data + @"\Game Summary.dat"))
                {
                    CheckSupported cs = new CheckSupported();
                    // A null package means the file could not be turned into a list, which yields
                    // PELRAVEL_ERR_SUPPORT_LIST_FORMAT.
                    _SupportListPackage = cs.GetSupportListPackage(DataCenter.PlatformInfo.Path_DC_Data + @"\Game Summary.dat");
                    if (_SupportListPackage != null)
                    {
                        try
                        {
                            //----->Step 3 - Check manufacturer string
                            for (int x = 0; x < _SupportListPackage.Support.Allow.Length; x++)
                            {
                                //-----Check SPB
                                if (sManufacturer != "" &&
                                (sManufacturer.IndexOf("SYVANO", StringComparison.InvariantCultureIgnoreCase) >= 0 ||
                                sManufacturer.Equals("PELRAVEL", StringComparison.InvariantCultureIgnoreCase)))
                                {
                                    // Allow entries count only for a qualifying manufacturer. SPB
                                    // machines compare the market name, and others compare model
                                    // and PCB joined by an underscore. For example, model
                                    // "MS-1234" with PCB "1.0" gives "MS-1234_1.0", which an Allow
                                    // entry "1234_1" matches as a substring.
                                    if (bIsSPB)
                                    {
                                        //-----Check Model string
                                        //----->Step 1 - Check MKT name
                                        if (sMKT != "" && _SupportListPackage.Support.Allow[x] != null && (MarketNameCompare(sMKT, _SupportListPackage.Support.Allow[x])))
                                        {
                                            iStartupError = PELRAVEL_CHK_SUPPORTED_MODEL;
                                            Log.LibLogWriter(String.Format("Check supported = true! (1) <CND : {0}>", sMKT), false);
                                            SnapShotParameterOnline();
                                            return (PELRAVEL_CHK_SUPPORTED_MODEL);
                                        }
                                    }
                                    else
                                    {
                                        if (sModel != "" && sPCB != "" && _SupportListPackage.Support.Allow[x] != null
                                            && MarketNameCompare(sModel + "_" + sPCB, _SupportListPackage.Support.Allow[x]))
                                        {
                                            iStartupError = PELRAVEL_CHK_SUPPORTED_MODEL;
                                            Log.LibLogWriter(String.Format("Check supported = true! (1) <MB : {0} (MS-{1})>", sMKT, sModel), false);
                                            SnapShotParameterOnline();
                                            return (PELRAVEL_CHK_SUPPORTED_MODEL);
                                        }
                                    }
                                }
                            }
                            // VGA IDs are tested against the first row of DeviceID only. This runs
                            // for every manufacturer, and only after all Allow entries have
                            // failed.
                            for (int x = 0; x < _SupportListPackage.Support.DeviceID[0].Length; x++)
                            {
                                if (_SupportListPackage.Support.DeviceID[0][x] != null)
                                {
                                    foreach (String strVGA in sVGA)
                                    {

                                        if (strVGA.IndexOf(_SupportListPackage.Support.DeviceID[0][x], StringComparison.InvariantCultureIgnoreCase) >= 0)
                                        {
                                            iStartupError = PELRAVEL_CHK_SUPPORTED_MODEL;
                                            Log.LibLogWriter(String.Format("Check supported = true! (1) <VGA : {0}>", strVGA), false);
                                            SnapShotParameterOnline();
                                            return (PELRAVEL_CHK_SUPPORTED_MODEL);
                                        }
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            // An exception here, such as a null Allow array, returns not supported
                            // without recording it.
                            Log.LibLogWriter(String.Format("Support list compare failed! (1) <{0}>", ex.Message), true);
                            return (PELRAVEL_CHK_NOT_SUPPORTED_MODEL);
                        }

                        // Neither Allow nor DeviceID matched, so not supported is recorded and a
                        // snapshot is logged.
                        iStartupError = PELRAVEL_CHK_NOT_SUPPORTED_MODEL;
                        Log.LibLogWriter(String.Format("Check supported = false! (1) <MB : {0} (MS-{1})>", sMKT, sModel), false);
                        SnapShotParameterOnline();
                        return (PELRAVEL_CHK_NOT_SUPPORTED_MODEL);
                    }
                    else
                    {
                        Log.LibLogWriter("Support list format convert failed! (1)", true);
                        SnapShotParameterOnline();
                        return (PELRAVEL_ERR_SUPPORT_LIST_FORMAT);
                    }
                }
                else
                {
                    Log.LibLogWriter("Support list not found! (1)", true);
                    SnapShotParameterOnline();
                    // A missing data file returns PELRAVEL_ERR_SUPPORT_LIST_NOT_FIND and records
                    // nothing in iStartupError.
                    return (PELRAVEL_ERR_SUPPORT_LIST_NOT_FIND);
                }
            }
            else
            {
                Log.LibLogWriter(String.Format("Check API input parameter failed! ({0})", iCheckType.ToString()), true);
                return (PELRAVEL_ERR_INPUT_PARAMETER_ERROR);
            }
        }

        /// <summary>
        /// Compare two model string for finding same part
        /// </summary>
        /// <param name="sName1"></param>
        /// <param name="sName2"></param>
        /// <returns></returns>
        public bool MarketNameCompare(String sName1, String sName2)
        {
            // The test has two stages. First, sName2 must occur in sName1 case-insensitively. If
            // not, and both names carry a parenthesized part, the text before "(" and the
            // parenthesized part are compared the same way. For example, "Brand X (15cm)" against
            // "Brand (15CM)" fails the whole-string test, then "Brand X" contains "Brand" and
            // "(15cm)" contains "(15CM)", so the result is true.
            Boolean bStatus = false;

            //----->First we compare source.
            if (sName1.IndexOf(sName2, StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                bStatus = true;
            }
            else
            {
                //---->Second we compare like the model "HP_15cm_ez". "HP" is the name for ODM and "Hp" is the brand. However the "15cm_ez" is compared and same.
                //----->Handle the MK name to "15cm" and ()
                try
                {
                    // Every "(" and ")" must sit past position 0. A ")" found before the "(" gives
                    // a negative Substring length, which throws and is swallowed, leaving false.
                    if (sName1.IndexOf("(") > 0 && sName2.IndexOf("(") > 0 && sName1.IndexOf(")") > 0 && sName2.IndexOf(")") > 0)
                    {
                        //----->Separate ()
                        String sBrand1 = sName1.Substring(0, sName1.IndexOf("(")).Trim();
                        // The model part runs from the first "(" through the first ")", with both
                        // parentheses included.
                        String sModel1 = sName1.Substring(sName1.IndexOf("("), (sName1.IndexOf(")") - sName1.IndexOf("(") + 1)).Trim();
                        String sBrand2 = sName2.Substring(0, sName2.IndexOf("(")).Trim();
                        String sModel2 = sName2.Substring(sName2.IndexOf("("), (sName2.IndexOf(")") - sName2.IndexOf("(") + 1)).Trim();

                        if (sBrand1.IndexOf(sBrand2, StringComparison.InvariantCultureIgnoreCase) >= 0 && sModel1.IndexOf(sModel2, StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            bStatus = true;
                        }
                    }
                }
                catch
                {

                }
            }
            return bStatus;
        }

        /// <summary>
        /// Writes a diagnostic block to the log. The whole body sits in a try block with an empty
        /// catch, so a failure here never changes a checker's result.
        /// </summary>
        public void SnapShotParameter(bool bDumpSupportList = false)
        {
            try
            {
                // The companion version is read only when this first version value exists.
                // Otherwise the companion field keeps whatever it held before.
                Object objTemp = RegistryReadValue(RegistryHive.LocalMachine,
                    @"SOFTWARE\Overwolf",
                    "CurrentVersion", RegistryView.Registry32);

                if (objTemp != null)
                {
                    OverwolfVersion = (String)objTemp;
                    objTemp = RegistryReadValue(RegistryHive.CurrentUser,
                    @"Software\Microsoft\Windows\CurrentVersion\Uninstall\Overwolf_ddlhcmnbjcondncokaaocnpbhbmhchohknbhpnbd",
                    "DisplayVersion", RegistryView.Registry32);
                    if (objTemp != null)
                    {
                        PELRAVELCompanionVersion = (String)objTemp;
                    }
                    else
                    {
                        PELRAVELCompanionVersion = "Not found!";
                    }
                }
                else
                {
                    OverwolfVersion = "Not found!";
                }
                Log.LibLogWriter(String.Format("***** SnapShot start ******"), false);
                Log.LibLogWriter(String.Format("Library version is <{0}>", sAppVersion), false);
                Log.LibLogWriter(String.Format("Overwolf version is <{0}>", OverwolfVersion), false);
                Log.LibLogWriter(String.Format("PELRAVEL Companion app version is <{0}>", PELRAVELCompanionVersion), false);
                Log.LibLogWriter(String.Format("User interface style kind is <{0}>", DataCenter.PlatformInfo.IsPrestige ? "Prestige" : "Gaming"), false);
                Log.LibLogWriter(String.Format("Manufacturer is <{0}>", sManufacturer), false);
                Log.LibLogWriter(String.Format("SPB product is <{0}>", bIsSPB ? "true" : "false"), false);
                Log.LibLogWriter(String.Format("Market name is <{0}>", sMKT), false);
                Log.LibLogWriter(String.Format("Model name is <{0}>", sModel), false);
                Log.LibLogWriter(String.Format("PCB version is <{0}>", sPCB), false);
                if (sVGA.Count > 0)
                {
                    foreach (String strVGA in sVGA)
                    {
                        Log.LibLogWriter(String.Format("VGA Device ID is <{0}>", strVGA), false);
                    }
                }
                Log.LibLogWriter(String.Format("Library work path is <{0}>", sCurrentPath), false);
                Log.LibLogWriter(String.Format("Overwolf work path is <{0}>", sProgramFilePath), false);
                // SupportModelList is set only by the offline checker, so it reads Null when that
                // checker has not parsed the cfg file.
                Log.LibLogWriter(String.Format("Support list is <{0}>", SupportModelList != null ? "Available" : "Null"), false);
                if (SupportModelList != null)
                {
                    Log.LibLogWriter(String.Format("Support list version is <{0}>", SupportModelList.Version != null ? SupportModelList.Version : "Null"), false);
                    Log.LibLogWriter(String.Format("Support list models is <{0}>", SupportModelList.models != null ? "Available" : "Null"), false);
                    // The calls in this class pass no argument, so the per-entry dump stays off
                    // unless a caller passes true.
                    if (bDumpSupportList)
                    {
                        if (SupportModelList.models != null)
                        {
                            Log.LibLogWriter(String.Format(@"< Support list dump start >"), false);
                            for (int x = 0; x < SupportModelList.models.Count; x++)
                            {
                                // Absent fields print as NULL, because deserialization leaves
                                // members missing from the JSON at null.
                                Log.LibLogWriter(String.Format(@"[{0}] SPB<{1}> | MB<{2}> | PCB<{3}> | VGA<{4}> | MKT<{5}> | MKTDeny<{6}> | Style<{7}>",
                                     x,
                                     SupportModelList.models[x].spb != null ? SupportModelList.models[x].spb : "NULL",
                                     SupportModelList.models[x].mb != null ? SupportModelList.models[x].mb : "NULL",
                                     SupportModelList.models[x].pcb != null ? SupportModelList.models[x].pcb : "NULL",
                                     SupportModelList.models[x].vga != null ? SupportModelList.models[x].vga : "NULL",
                                     SupportModelList.models[x].mkt != null ? SupportModelList.models[x].mkt : "NULL",
                                     SupportModelList.models[x].mktdeny != null ? SupportModelList.models[x].mktdeny : "NULL",
                                     SupportModelList.models[x].style != null ? SupportModelList.models[x].style : "NULL")
                                     , false);
                            }
                            Log.LibLogWriter(String.Format(@"< Support list dump end >"), false);
                        }
                    }
                }
                Log.LibLogWriter(String.Format("***** SnapShot end ******"), false);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Logs the same block as SnapShotParameter but reports _SupportListPackage. Its Modify
        /// value is logged as the list version, and the dump lists Allow and the first DeviceID
        /// row.
        /// </summary>
        public void SnapShotParameterOnline(bool bDumpSupportList = false)
        {
            try
            {
                Object objTemp = RegistryReadValue(RegistryHive.LocalMachine,
                    @"SOFTWARE\Overwolf",
                    "CurrentVersion", RegistryView.Registry32);

                if (objTemp != null)
                {
                    OverwolfVersion = (String)objTemp;
                    objTemp = RegistryReadValue(RegistryHive.CurrentUser,
                    @"Software\Microsoft\Windows\CurrentVersion\Uninstall\Overwolf_ddlhcmnbjcondncokaaocnpbhbmhchohknbhpnbd",
                    "DisplayVersion", RegistryView.Registry32);
                    if (objTemp != null)
                    {
                        PELRAVELCompanionVersion = (String)objTemp;
                    }
                    else
                    {
                        PELRAVELCompanionVersion = "Not found!";
                    }
                }
                else
                {
                    OverwolfVersion = "Not found!";
                }
                Log.LibLogWriter(String.Format("***** SnapShot start ******"), false);
                Log.LibLogWriter(String.Format("Library version is <{0}>", sAppVersion), false);
                Log.LibLogWriter(String.Format("Overwolf version is <{0}>", OverwolfVersion), false);
                Log.LibLogWriter(String.Format("PELRAVEL Companion app version is <{0}>", PELRAVELCompanionVersion), false);
                Log.LibLogWriter(String.Format("User interface style kind is <{0}>", DataCenter.PlatformInfo.IsPrestige ? "Prestige" : "Gaming"), false);
                Log.LibLogWriter(String.Format("Manufacturer is <{0}>", sManufacturer), false);
                Log.LibLogWriter(String.Format("SPB product is <{0}>", bIsSPB ? "true" : "false"), false);
                Log.LibLogWriter(String.Format("Market name is <{0}>", sMKT), false);
                Log.LibLogWriter(String.Format("Model name is <{0}>", sModel), false);
                Log.LibLogWriter(String.Format("PCB version is <{0}>", sPCB), false);
                if (sVGA.Count > 0)
                {
                    foreach (String strVGA in sVGA)
                    {
                        Log.LibLogWriter(String.Format("VGA Device ID is <{0}>", strVGA), false);
                    }
                }
                Log.LibLogWriter(String.Format("Library work path is <{0}>", sCurrentPath), false);
                Log.LibLogWriter(String.Format("Overwolf work path is <{0}>", sProgramFilePath), false);
                Log.LibLogWriter(String.Format("Support list is <{0}>", _SupportListPackage != null ? "Available" : "Null"), false);
                if (_SupportListPackage != null)
                {
                    Log.LibLogWriter(String.Format("Support list version is <{0}>", _SupportListPackage != null ? _SupportListPackage.Modify : "Null"), false);
                    Log.LibLogWriter(String.Format("Support list models is <{0}>", _SupportListPackage.Support != null ? "Available" : "Null"), false);
                    if (bDumpSupportList)
                    {
                        if (_SupportListPackage.Support != null)
                        {
                            Log.LibLogWriter(String.Format(@"< Support list dump start >"), false);
                            if (_SupportListPackage.Support.Allow != null)
                            {
                                for (int x = 0; x < _SupportListPackage.Support.Allow.Length; x++)
                                {
                                    Log.LibLogWriter(String.Format(@"[{0}] Allow <{1}>",
                                         x,
                                         _SupportListPackage.Support.Allow[x] != null ? _SupportListPackage.Support.Allow[x] : "NULL")
                                         , false);
                                }
                            }
                            // DeviceID must exist, be non-empty and have a non-null first row
                            // before that row is listed.
                            if (_SupportListPackage.Support.DeviceID != null && _SupportListPackage.Support.DeviceID.Length > 0 && _SupportListPackage.Support.DeviceID[0] != null)
                            {
                                for (int x = 0; x < _SupportListPackage.Support.DeviceID[0].Length; x++)
                                {
                                    Log.LibLogWriter(String.Format(@"[{0}] VGA <{1}>",
                                         x,
                                         _SupportListPackage.Support.DeviceID[0][x] != null ? _SupportListPackage.Support.DeviceID[0][x] : "NULL")
                                         , false);
                                }
                            }
                            Log.LibLogWriter(String.Format(@"< Support list dump end >"), false);
                        }
                    }
                }
                Log.LibLogWriter(String.Format("***** SnapShot end ******"), false);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the raw registry value, or null when the key or value is missing or any
        /// exception occurs. With RegistryView.Registry32 on 64-bit Windows, HKLM\SOFTWARE paths
        /// resolve to the WOW6432Node view.
        /// </summary>
        public static Object RegistryReadValue(RegistryHive hKey, String sRegPath, String sValueName, RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                RegistryKey objKey = RegistryKey.OpenBaseKey(hKey, hKeyView);
                // The subkey is opened read-only and disposed by the using block after the value
                // is fetched.
                using (objKey = objKey.OpenSubKey(sRegPath, false))
                if (objKey != null)
                {
                    return objKey.GetValue(sValueName);
                }
            }
            catch (Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// CreateSubKey opens the path for writing and creates any missing keys on the way. Every
        /// exception, such as access denied on HKLM, is swallowed, so callers cannot tell whether
        /// the write happened.
        /// </summary>
        public static void RegistryWriteValue(RegistryHive hKey, String sRegPath, String sValueName, Object sResult, RegistryValueKind valueKind, RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                RegistryKey objKey = RegistryKey.OpenBaseKey(hKey, hKeyView);
                using (objKey = objKey.CreateSubKey(sRegPath))
                if (objKey != null)
                {
                    objKey.SetValue(sValueName, sResult, valueKind);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Serializes the message with JavaScriptSerializer and stores the JSON as a string in the
        /// Service key's Input value. Each call replaces the previous Input, and updateGameData can
        /// make one call per changed game in a single pass.
        /// </summary>
        public static void SetGameHighlightServiceInput(inputData tempData)
        {
            try
            {
                string str = JavaScriptSerialize(tempData);
                if(str != null && str != "")
                {
                    RegistryWriteValue(RegistryHive.LocalMachine,
                        DataCenter.PlatformInfo.Path_Reg_Root + @"\Component\Game_Summary\Service",
                        "Input", str, RegistryValueKind.String, RegistryView.Registry32);
                }
            }
            catch (Exception ex)
            {
                // Only serialization errors reach this catch, because RegistryWriteValue swallows
                // its own.
                Log.LibLogWriter(String.Format("Set to service input failed! {0}", ex.Message), true);
            }
        }

        /// <summary>
        /// sKeyPath is appended directly to Path_Reg_Root, so it needs its own leading backslash,
        /// as in \Component\Game_Summary\Settings.
        /// </summary>
        public static void SetSettingsInput(string sKeyPath, string sValueName, object value, RegistryValueKind registryValueKind)
        {
            RegistryWriteValue(RegistryHive.LocalMachine,
                DataCenter.PlatformInfo.Path_Reg_Root + sKeyPath,
                sValueName, value, registryValueKind, RegistryView.Registry32);
        }

        public static string JavaScriptSerialize<T>(T t)
        {
            // JavaScriptSerializer writes members under their own C# names.
            var jSs = new System.Web.Script.Serialization.JavaScriptSerializer();
            return jSs.Serialize(t);
        }
        public static T JsonDeserialize<T>(string jsonString)
        {
            // DataContractJsonSerializer maps JSON keys through the DataMember names. It does not
            // run constructors or field initializers, so members absent from the JSON stay at
            // their default, null for strings. Malformed JSON throws, and the caller turns that
            // into a format error.
            System.Runtime.Serialization.Json.DataContractJsonSerializer ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(T));
            System.IO.MemoryStream stream = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(jsonString));
            return (T)ser.ReadObject(stream);
        }
        #region CPU generation to Model Part Number
        /// <summary>
        /// Entries are matched as case-insensitive substrings, so "SYVANO" already covers "SyvaNo
        /// International".
        /// </summary>
        private static string[] MANUFACTURER_LIST = { "SyvaNo International", "PELRAVEL", "SYVANO" };
        /// <summary>
        /// Cache for IsSupport: 0 means not yet computed, 1 supported and 2 not supported. The
        /// field is static, so Parse runs once per process.
        /// </summary>
        private static int _Parse = 0;
        /// <summary>
        /// Registry.GetValue takes these full key names and returns null when the key does not
        /// exist. The .ToString() calls below then throw into their catch blocks.
        /// </summary>
        private const string REG_ForcePassCPU = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\One Dragon Center\NB";
        private const string REG_BIOS = @"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS";
        private const string REG_CPU = @"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\CentralProcessor\0";
        private const string REG_HardwareConfig = @"HKEY_LOCAL_MACHINE\SYSTEM\HardwareConfig\Current";
        /// <summary>
        /// Estimates a processor generation from the CPU name, the BIOS release date and the
        /// marketing name, with a registry override checked first. Parse compares the result
        /// against 8, 9 and 10.
        /// </summary>
        private static int GetIntelProcessorGeneration(string ProcessorName = "", string ModelName = "", string MarketingName = "")
        {
            // An empty marketing name is filled from the BIOS product name. A missing BIOS key
            // leaves it empty.
            if (string.IsNullOrEmpty(MarketingName))
            {
                try
                {
                    MarketingName = Microsoft.Win32.Registry.GetValue(REG_BIOS, "SystemProductName", "").ToString();
                }
                catch (Exception) { MarketingName = ""; }
            }

            try
            {
                // A positive integer in Force_Pass_CPU skips detection and returns that number
                // plus 9. For example, 1 gives 10, which already meets Parse's threshold. A
                // missing key or a non-number is ignored.
                string forcedValue = Microsoft.Win32.Registry.GetValue(REG_ForcePassCPU, "Force_Pass_CPU", "").ToString();
                int forcedNumber;
                if (!string.IsNullOrEmpty(forcedValue) && int.TryParse(forcedValue, out forcedNumber) && forcedNumber > 0)
                {
                    return forcedNumber + 9;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }

            int iGen = -1;
            int iWGen = -1;
            try
            {
                // Default used when the BIOS release date cannot be read or parsed. Its year is
                // below the 2018 cutoffs tested later.
                DateTime dtBIOSDate = new DateTime(2012, 8, 1);

                try
                {
                    // The date is read as month/day/year split on '/', so "06/15/2020" gives year
                    // 2020. An impossible date such as 13/40/2020 throws in the DateTime
                    // constructor and keeps the default.
                    var strBIOSDate = Microsoft.Win32.Registry.GetValue(REG_BIOS, "BIOSReleaseDate", "").ToString().SplitRemoveEmptyEntries('/');

                    int m, d, y;
                    if (strBIOSDate.Length == 3 && int.TryParse(strBIOSDate[0], out m) && int.TryParse(strBIOSDate[1], out d) && int.TryParse(strBIOSDate[2], out y))
                    {
                        dtBIOSDate = new DateTime(y, m, d);
                    }
                }
                catch { }

                // An explicit ProcessorName takes precedence over the registry's
                // ProcessorNameString.
                string strItem = string.IsNullOrEmpty(ProcessorName) ? Microsoft.Win32.Registry.GetValue(REG_CPU, "ProcessorNameString", "").ToString() : ProcessorName;

                if (!string.IsNullOrEmpty(strItem))
                {
                    if (strItem.IgnoreCaseContains("Intel"))
                    {
                        // Names passing the "CPU" and "0000" test return 11 when the CPU
                        // identifier contains "Model 140" and 10 otherwise. Both reach Parse's
                        // threshold of 10.
                        if (strItem.IgnoreCaseContains("CPU", "0000"))
                        {
                            var tmpStr = Microsoft.Win32.Registry.GetValue(REG_CPU, "Identifier", "").ToString();
                            if (!string.IsNullOrEmpty(tmpStr) && tmpStr.IgnoreCaseContains("Model 140"))
                            {
                                return PELRAVEL_ERR_INPUT_PARAMETER_ERROR; //11
                            }
                            return PELRAVEL_ERR_SUPPORT_LIST_NOT_FIND;
                        }

                        // The name is split into tokens at spaces, hyphens and dots. The first
                        // token shaped like a model number sets the generation and ends the loop.
                        var lst = strItem.SplitRemoveEmptyEntries(' ', '-', '.');
                        foreach (var item in lst)
                        {
                            // A token with five leading digits, or four digits, a letter and a
                            // digit, gives the generation from its first two digits and iWGen from
                            // the next digit. For example, "i7-11800H" yields the token "11800H",
                            // generation 11 and iWGen 8.
                            if (System.Text.RegularExpressions.Regex.IsMatch(item, @"^\d{5}") || System.Text.RegularExpressions.Regex.IsMatch(item, @"^\d{4}[a-zA-Z]\d{1}"))
                            {
                                try
                                {
                                    iGen = Convert.ToInt32(item.Substring(0, 2));
                                    iWGen = Convert.ToInt32(item.Substring(2, 1));

                                    // A Xeon on a BIOS year after 2018 takes its generation from
                                    // the marketing name instead.
                                    if (strItem.IgnoreCaseContains("Xeon") && dtBIOSDate.Year > 2018)
                                    {
                                        iGen = GetCpuGenByMarketingName(string.IsNullOrEmpty(MarketingName) ? MarketingName : "");
                                    }
                                    break;
                                }
                                catch { break; }
                            }
                            else if (System.Text.RegularExpressions.Regex.IsMatch(item, @"^\d{4}"))
                            {
                                try
                                {
                                    // A token with only four leading digits gives the generation
                                    // from its first digit and iWGen from its second. A Xeon adds
                                    // iWGen plus 5, so the token "2276M" from "E-2276M" gives 2 +
                                    // 2 + 5 = 9.
                                    iGen = Convert.ToInt32(item.Substring(0, 1));
                                    iWGen = Convert.ToInt32(item.Substring(1, 1));

                                    if (strItem.IgnoreCaseContains("Xeon"))
                                    {
                                        iGen += iWGen + 5;
                                    }
                                    break;
                                }
                                catch { break; }
                            }
                        }
                        // A non-Xeon result from 1 to 7 on a BIOS year after 2018 is replaced by
                        // the generation read from the marketing name.
                        if (iGen > 0 && dtBIOSDate.Year > 2018 && iGen < 8 && !strItem.IgnoreCaseContains("Xeon"))
                        {
                            iGen = GetCpuGenByMarketingName(string.IsNullOrEmpty(MarketingName) ? MarketingName : "");
                        }
                    }
                    else if (dtBIOSDate.Year > 2018)
                    {
                        // Non-Intel names are examined only for a BIOS year after 2018, and only
                        // AMD names. The result starts at 10. The first digit of the first
                        // four-digit token (4 from "4800H") raises it to 11 when that digit is 3,
                        // 4 or 5. The exception is a board name containing "14DK" together with a
                        // marketing name that begins with the literal tested at index 0, which
                        // stays at 10.
                        if (strItem.IgnoreCaseContains("AMD"))
                        {
                            iGen = PELRAVEL_ERR_SUPPORT_LIST_NOT_FIND;
                            int iFindAMD = 0;
                            foreach (var item in strItem.SplitRemoveEmptyEntries(' ', '-', '.'))
                            {
                                if (System.Text.RegularExpressions.Regex.IsMatch(item, @"^\d{4}"))
                                {
                                    int.TryParse(item.Substring(0, 1), out iFindAMD);
                                    break;
                                }
                            }

                            string strModel = string.IsNullOrEmpty(ModelName) ? Microsoft.Win32.Registry.GetValue(REG_BIOS, "BaseBoardProduct", "").ToString() : ModelName;
                            if (!string.IsNullOrEmpty(strModel))
                            {
                                if (!strModel.IgnoreCaseContains("14DK") || (MarketingName.IndexOf("Modern") != 0))
                                    if (iFindAMD == 3 || iFindAMD == 4 || iFindAMD == 5)
                                        iGen = PELRAVEL_ERR_INPUT_PARAMETER_ERROR;
                            }
                        }
                    }
                }
            }
            catch { }

            // Returns -1 when nothing matched, including any non-Intel processor on a BIOS year of
            // 2018 or earlier. An exception in the block leaves whatever value had been reached so
            // far.
            return iGen;
        }
        /// <summary>
        /// Reads a generation number out of a marketing name split at spaces, hyphens and dots,
        /// using the BIOS product name when given an empty string. Returns -1 when there are fewer
        /// than two tokens or no pattern fits.
        /// </summary>
        private static int GetCpuGenByMarketingName(string MktName, bool isIntel = true)
        {
            int iGen = -1;
            try
            {
                if (string.IsNullOrEmpty(MktName))
                {
                    try
                    {
                        MktName = Microsoft.Win32.Registry.GetValue(REG_BIOS, "SystemProductName", "").ToString();
                    }
                    catch (Exception) { MktName = ""; }
                }

                var lstMark = MktName.SplitRemoveEmptyEntries(' ', '-', '.');
                if (lstMark != null && lstMark.Length >= 2)
                {
                    // For a first token starting with P, M or C and at least three tokens, the
                    // third token minus its first character gives the number. For example, tokens
                    // "Px", "14", "A10SC" give 10, and isIntel false adds 7 for 17. Such names
                    // return here even when no number is found.
                    if (lstMark[0].StartsWith("P") || lstMark[0].StartsWith("M") || lstMark[0].StartsWith("C"))
                    {
                        if (lstMark.Length >= 3)
                        {
                            if (isIntel)
                            {
                                return RegexMatched_Int(lstMark[2].Remove(0, 1));
                            }
                            else
                            {
                                return RegexMatched_Int(lstMark[2].Remove(0, 1)) + 7;
                            }
                        }
                    }
                    // Otherwise a two-token name uses the second token's leading number, so "AB
                    // 12UE" gives 12. A three-token name uses the third token's leading number, so
                    // "AB 15 11UC" gives 11.
                    if (lstMark.Length == 2 && System.Text.RegularExpressions.Regex.IsMatch(lstMark[1], @"^\d+"))
                    {
                        return RegexMatched_Int(lstMark[1]);
                    }
                    else if (lstMark.Length == 3 && System.Text.RegularExpressions.Regex.IsMatch(lstMark[2], @"^\d+"))
                    {
                        return RegexMatched_Int(lstMark[2]);
                    }
                }
            }
            catch { }
            return iGen;
        }
        /// <summary>
        /// Only leading digits count: "10SC" gives 10 and "SC10" gives -1. Digits too long for an
        /// int fail TryParse and also give -1.
        /// </summary>
        private static int RegexMatched_Int(string input)
        {
            string pattern = @"^\d+";
            var match = System.Text.RegularExpressions.Regex.Match(input, pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            int tmpInt;
            if (match.Success && int.TryParse(match.Value, out tmpInt))
            {
                return tmpInt;
            }
            return -1;
        }
        /// <summary>
        /// The first call runs Parse and stores 1 or 2 in _Parse. Later calls return the stored
        /// answer, so registry changes after that first call have no effect.
        /// </summary>
        private static bool IsSupport()
        {
            if (_Parse == 0)//檢查沒做過，做一次
            {
                _Parse = Parse() ? 1 : 2;
            }
            return _Parse == 1;
        }
        private static bool Parse()
        {
            // Runs the notebook hardware test in order: enclosure type, board manufacturer, a
            // fixed CPU bypass, CPU generation thresholds by product-name prefix, the NB.dat allow
            // file, then per-series suffix lists. Any registry read that throws returns false.
            byte b_Enclosure = 0;
            bool _bIsSuppoted = false;  // new variable sets default to NO
            try
            {
                // A value that is not a byte parses as 0 and fails. Only enclosure types 10 and 31
                // continue.
                byte.TryParse(Microsoft.Win32.Registry.GetValue(REG_HardwareConfig, "EnclosureType", "").ToString(), out b_Enclosure);

                if (b_Enclosure != 10 && b_Enclosure != 31)  //NB才判斷
                    return _bIsSuppoted;
            }
            catch
            {
                return _bIsSuppoted;
            }
            string _ManuFacturer = "";
            try  // HKEY_LOCAL_MACHINE\SYSTEM\HardwareConfig\Current\BaseBoardManufacturer=SYVANO INTERNATIONAL CO., LTD
            {
                _ManuFacturer = Microsoft.Win32.Registry.GetValue(REG_HardwareConfig, "BaseBoardManufacturer", "").ToString();

                // The manufacturer passes when it contains any MANUFACTURER_LIST entry, tested
                // through IgnoreCaseContains.
                if (!MANUFACTURER_LIST.Any(_ManuFacturer.IgnoreCaseContains))  //檢查Manufacturer
                {
                    return _bIsSuppoted;
                }
            }
            catch
            {
                return _bIsSuppoted;
            }
            string _CpuName = "";
            try  // HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\CentralProcessor\0\ProcessorNameString=11th Gen Intel(R) Core(TM) i7-11800H @ 2.30GHz
            {
                // The same ProcessorNameString value is read again later by
                // GetIntelProcessorGeneration.
                _CpuName = Microsoft.Win32.Registry.GetValue(REG_CPU, "ProcessorNameString", "").ToString();

                //check Xeon (Qaudro) E-2276M or E-2286M
                if (_CpuName.IgnoreCaseContains("Xeon", "E-2276M") || _CpuName.IgnoreCaseContains("Xeon", "E-2286M"))
                {
                    //bypass cause they are only for WT/VT/WF
                    _bIsSuppoted = true;
                    return _bIsSuppoted;
                }
            }
            catch
            {
                return _bIsSuppoted;
            }
            string _mModel = "";
            try  // HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS\SystemProductName=WF66 12UJT
            {
                _mModel = Microsoft.Win32.Registry.GetValue(REG_BIOS, "SystemProductName", "").ToString();
                // The BIOS product name is written into DataCenter.PlatformInfo.MKT. The checkers
                // copied sMKT before calling IsSupport, so their log lines still show the host's
                // value.
                DataCenter.PlatformInfo.MKT = _mModel;
            }
            catch
            {
                return _bIsSuppoted;
            }

            // Empty arguments make GetIntelProcessorGeneration read the processor, board and
            // product names from the registry itself.
            int _CpuGen = GetIntelProcessorGeneration("", "", "");

            // A generation of 10 or above passes for any product name.
            if (_CpuGen >= PELRAVEL_ERR_SUPPORT_LIST_NOT_FIND)
                return true;

            // The prefix tests are case-sensitive. Names starting with W or V need generation 9 or
            // above and none of six excluded model texts. Names starting with P need 8 or above
            // and none of three.
            if (_mModel.StartsWith("W") || _mModel.StartsWith("V"))
            {
                if (_CpuGen >= 9 && !_mModel.Contains("Vortex W25 9SM") && !_mModel.Contains("Vortex W25 9SL") && !_mModel.Contains("Vortex W25 9SK")
                    && !_mModel.Contains("WT75 9SM") && !_mModel.Contains("WT75 9SL") && !_mModel.Contains("WT75 9SK"))
                    _bIsSuppoted = true;
            }
            else if (_mModel.StartsWith("P"))
            {
                if (_CpuGen >= 8 && !_mModel.Contains("PS42 8RB") && !_mModel.Contains("PS42 8M") && !_mModel.Contains("PS42 Modern 8RC"))
                    _bIsSuppoted = true;
            }

            //Quick end
            if (_bIsSuppoted) return _bIsSuppoted;

            //Check if in NB.dat
            string _NBDat = System.IO.Path.Combine(DataCenter.PlatformInfo.Path_DC_Data, "NB.dat");
            // Lines are split on any line ending. Blank lines and lines containing "//" anywhere
            // are skipped, and the product name must equal a remaining line through
            // IgnoreCaseEquals. A read error is printed and the series lists still run.
            if (System.IO.File.Exists(_NBDat))
            {
                try
                {
                    //Read NB.dat
                    var lstNB = C_File.GetFileContent(_NBDat).Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);

                    foreach (string l in lstNB)
                    {
                        if (!string.IsNullOrEmpty(l.Trim()) && l.Trim().IndexOf("//") < 0 && _mModel.IgnoreCaseEquals(l))
                        {
                            _bIsSuppoted = true;
                            return _bIsSuppoted;
                        }
                    }
                }
                catch (Exception ex) { Console.WriteLine(ex.ToString()); }
            }

            /* GL65 Leopard 9SX start ==> */
            if (_mModel.IgnoreCaseContains("GL65", "Leopard"))
            {
                // The series branches form an else-if chain, so only the first series that matches
                // the product name is tested against its own suffix list.
                if (_mModel.IgnoreCaseContains("9SCSK") || _mModel.IgnoreCaseContains("9SCSR") || _mModel.IgnoreCaseContains("9SCXK") || _mModel.IgnoreCaseContains("9SCXR")
                    || _mModel.IgnoreCaseContains("9SDK") || _mModel.IgnoreCaseContains("9SEK") || _mModel.IgnoreCaseContains("9SFK") || _mModel.IgnoreCaseContains("9SFSK")
                    || _mModel.IgnoreCaseContains("9SFSR") || _mModel.IgnoreCaseContains("9SFR") || _mModel.IgnoreCaseContains("9SER") || _mModel.IgnoreCaseContains("9SDR"))
                    _bIsSuppoted = true;
            }
            /* <== GL65 Leopard 9SX Form End*/
            /* GP65 Leopard start ==> */
            else if (_mModel.IgnoreCaseContains("GP65", "Leopard"))
            {
                // Suffixes are matched as substrings, so a shorter code in this list also accepts
                // every longer code that contains it.
                if (_mModel.IgnoreCaseContains("9SCSK") || _mModel.IgnoreCaseContains("9SCSR") || _mModel.IgnoreCaseContains("9SCXK") || _mModel.IgnoreCaseContains("9SCXR")
                    || _mModel.IgnoreCaseContains("9SDK") || _mModel.IgnoreCaseContains("9SEK") || _mModel.IgnoreCaseContains("9SFK") || _mModel.IgnoreCaseContains("9SFSK") || _mModel.IgnoreCaseContains("9SFS")
                    || _mModel.IgnoreCaseContains("9SFSR") || _mModel.IgnoreCaseContains("9SF") || _mModel.IgnoreCaseContains("9SFR") || _mModel.IgnoreCaseContains("9SE") || _mModel.IgnoreCaseContains("9SER")
                    || _mModel.IgnoreCaseContains("9SD") || _mModel.IgnoreCaseContains("9SDR"))
                    _bIsSuppoted = true;
            }
            /* <== GP65 Leopard Form End*/
            /* GL75 Leopard start ==> */
            else if (_mModel.IgnoreCaseContains("GL75", "Leopard"))
            {
                if (_mModel.IgnoreCaseContains("9SCSK") || _mModel.IgnoreCaseContains("9SCSR") || _mModel.IgnoreCaseContains("9SCXK") || _mModel.IgnoreCaseContains("9SCXR")
                    || _mModel.IgnoreCaseContains("9SDK") || _mModel.IgnoreCaseContains("9SEK") || _mModel.IgnoreCaseContains("9SFK") || _mModel.IgnoreCaseContains("9SFSK") || _mModel.IgnoreCaseContains("9SFSR")
                    || _mModel.IgnoreCaseContains("9SFR") || _mModel.IgnoreCaseContains("9SER") || _mModel.IgnoreCaseContains("9SDR"))
                    _bIsSuppoted = true;
            }
            /* <== GL75 Leopard Form End*/
            /* GP75 Leopard start ==> */
            else if (_mModel.IgnoreCaseContains("GP75", "Leopard"))
            {
                if (_mModel.IgnoreCaseContains("9SCSK") || _mModel.IgnoreCaseContains("9SCSR") || _mModel.IgnoreCaseContains("9SCXK") || _mModel.IgnoreCaseContains("9SCXR")
                    || _mModel.IgnoreCaseContains("9SDK") || _mModel.IgnoreCaseContains("9SEK") || _mModel.IgnoreCaseContains("9SFK") || _mModel.IgnoreCaseContains("9SFSK") || _mModel.IgnoreCaseContains("9SFSR")
                    || _mModel.IgnoreCaseContains("9SFR") || _mModel.IgnoreCaseContains("9SER") || _mModel.IgnoreCaseContains("9SDR"))
                    _bIsSuppoted = true;
            }
            /* <== GP75 Leopard Form End*/
            /* GF63 Thin start ==> */
            else if (_mModel.IgnoreCaseContains("GF63", "Thin"))//GF63 Thin 9SC, GF63 9S7
            {
                // Only the listed suffix codes pass. A product in a listed series without one of
                // them falls through to false.
                if (_mModel.IgnoreCaseContains("9SCS") || _mModel.IgnoreCaseContains("9SCSR") || _mModel.IgnoreCaseContains("9SCX") || _mModel.IgnoreCaseContains("9SCXR"))
                    _bIsSuppoted = true;
            }
            /* <== GF63 Thin Form End*/
            /* GF75 Thin start ==> */
            else if (_mModel.IgnoreCaseContains("GF75", "Thin"))//GF75 Thin 9SC/9SD/9SE/9SK, GF75 9S7/9S8
            {
                if (_mModel.IgnoreCaseContains("9SCS") || _mModel.IgnoreCaseContains("9SCSR")|| _mModel.IgnoreCaseContains("9SCSK") || _mModel.IgnoreCaseContains("9SCX") || _mModel.IgnoreCaseContains("9SCXR") || _mModel.IgnoreCaseContains("9SCXK"))
                    _bIsSuppoted = true;
            }
            /* <== GF75 Thin Form End*/
            /* GF65 Thin start ==> */
            else if (_mModel.IgnoreCaseContains("GF65", "Thin"))//GF65 Thin 9SE, GF65 9S7/9S8
            {
                if (_mModel.IgnoreCaseContains("9SEX") || _mModel.IgnoreCaseContains("9SEXR"))
                    _bIsSuppoted = true;
            }
            /* <== GF65 Thin Form End*/

            return _bIsSuppoted;
        }
        #endregion
        #endregion

        /// <summary>
        /// Game ID and display name kept with each supported GUID. updateGameData sends game_id in
        /// the service message.
        /// </summary>
        public class GameInfo
        {
            public string game_id { get; set; }
            public string game_name { get; set; }

            public GameInfo(string _id, string _name)
            {
                game_id = _id;
                game_name = _name;
            }
        }

        /// <summary>
        /// Shape of the decoded offline list: LIST holds the model entries and VERSION is logged by
        /// the snapshot.
        /// </summary>
        [DataContract]
        public class SupportList
        {
            [DataMember(Name = "LIST")]
            public List<ModelList> models;
            [DataMember(Name = "VERSION")]
            public string Version = "0.0.0.0";
        }

        /// <summary>
        /// One list entry, and every field is optional. The checker treats a null field as absent:
        /// SPB is matched against market names, VGA against hardware IDs, and MB, PCB, MKT and
        /// MKTDeny against board data. STYLE is only logged.
        /// </summary>
        [DataContract]
        public class ModelList
        {
            [DataMember(Name = "SPB")]
            public string spb = "";
            [DataMember(Name = "MB")]
            public string mb = "";
            [DataMember(Name = "VGA")]
            public string vga = "";
            /// <summary>
            /// Matched as a prefix of the PCB version, while the other text fields are substring
            /// tests.
            /// </summary>
            [DataMember(Name = "PCB")]
            public string pcb = "";
            [DataMember(Name = "MKT")]
            public string mkt = "";
            /// <summary>
            /// A market name containing this text rejects the entry even when MB and PCB match.
            /// </summary>
            [DataMember(Name = "MKTDeny")]
            public string mktdeny = "";
            [DataMember(Name = "STYLE")]
            public string style = "";
        }
    }
}
