/*
 * Turns requests from the host API into game-capture settings changes. DataResponse receives raw
 * bytes. Payloads longer than 10 bytes are read as UTF-8 JSON, and the recognised messageType
 * values are stored whole as the service's Input registry value. Shorter payloads are matched
 * against the CMD_ byte prefixes. Matched commands build an inputData message for
 * PluginClass.SetGameHighlightServiceInput, and most of them also store the same setting under
 * RootRegPath through RegistryWriteValue. Game enable and disable also push the updated game list
 * to the base module through DataCenter.Transfer_ToAPI.
 */
using System;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using System.Web.Script.Serialization;
using Microsoft.Win32;

using CS_CommonAPI;

using System.Linq.Expressions;

namespace API_Dynamic
{
    internal static class C_Feedback
    {
        /// <summary>
        /// Read once when the type initializes, so DataCenter.PlatformInfo must be set before
        /// C_Feedback is first used, and later changes to it are not picked up.
        /// </summary>
        private static string RootRegPath = DataCenter.PlatformInfo.Path_Reg_Root;

        /// <summary>
        /// Same two bytes as the header that DataResponse puts in front of the game-list JSON it
        /// sends to the base module.
        /// </summary>
        private static byte[] CMD_SetGameData = { 0x00, 0x02 };

        /// <summary>
        /// Game enable and disable are matched on these two bytes only; the rest of the request is
        /// the UTF-8 game ID.
        /// </summary>
        private static byte[] CMD_SetGamesEnable = { 0x10, 0x03 };
        private static byte[] CMD_SetGamesDisable = { 0x10, 0x04 };
        private static byte[] CMD_OpenHotkeySettingsManualCapture = { 0x11, 0x01, 0x01 };
        private static byte[] CMD_OpenHotkeySettingsShowHideHUDwindow = { 0x11, 0x01, 0x02 };
        /// <summary>
        /// Only the first three bytes are compared, because the fourth byte of a request carries
        /// the folder size, so the trailing 0x00 here never takes part in a match.
        /// </summary>
        private static byte[] CMD_SetStorageAutoManageMode = { 0x12, 0x01, 0x01, 0x00 };
        private static byte[] CMD_SetStorageManualManageMode = { 0x12, 0x01, 0x02 };
        private static byte[] CMD_GetStorageCurrentFolderSize = { 0x12, 0x02 };
        private static byte[] CMD_SetStorageManageFolderSize = { 0x12, 0x03 };
        public static byte[] CMD_OpenVideoShareYoutube = { 0x13, 0x01 };
        public static byte[] CMD_OpenVideoShareTwitter = { 0x13, 0x02 };
        public static byte[] CMD_OpenVideoShareDiscord = { 0x13, 0x03 };
        public static byte[] CMD_OpenVideoShareGfycat = { 0x13, 0x04 };
        public static byte[] CMD_OpenVideoShareReddit = { 0x13, 0x05 };


        /// <summary>
        /// HUD window commands, matched on all three bytes like the hotkey commands.
        /// </summary>
        private static byte[] CMD_EnableHUDwindow = { 0x14, 0x01, 0x01 };
        private static byte[] CMD_DisableHUDwindow = { 0x14, 0x01, 0x02 };

        // Api info
        // 0x00 0x02 - Set Data

        // 0x10 0x03 - Enable Game
        // 0x10 0x04 - Disable Game

        // 0x11 0x01 0x01 - Manual Capture Hotkeys
        // 0x11 0x01 0x02 - Show/Hide Hotkeys

        // 0x12 0x01 0x01 0x00 - Auto Manage Mode
        // 0x12 0x01 0x02 - Manual Manage Mode
        // 0x12 0x02 - Get Current Folder Size
        // 0x12 0x03 - Set Manage Folder Size Limit


        // 0x13 0x01 - Open Youtube With Video
        // 0x13 0x02 - Open Twitter With Video
        // 0x13 0x03 - Open Discord With Video
        // 0x13 0x04 - Open Gfycat With Video

        internal static byte[] DataResponse(byte[] RequestData)
        {
            // Branches are tried in order and only the first match runs; an empty request does
            // nothing and gets the same single zero byte that every completed path returns.
            if (RequestData.Length == 0)
            {
                return new byte[1];
            }
            else if (RequestData.Length > 10)
            {
                // Anything longer than 10 bytes is taken as JSON text, so a binary command can be
                // at most 10 bytes; for example a game enable request leaves room for a game ID of
                // at most 8 bytes, and a longer one is handled as text instead.
                string strData = Encoding.UTF8.GetString(RequestData);

                // The message type is found by a plain substring search for the exact key and
                // value text, so whitespace around the colon would not match. All recognised types
                // are handled the same way: the full JSON string becomes the Input value for the
                // service to pick up, and write failures are ignored.
                if ( strData.IndexOf("\"messageType\":\"DIR_VIDEO\"") >= 0 ||
                    strData.IndexOf("\"messageType\":\"SHARE_VIDEO_YOUTUBE\"") >= 0 ||
                    strData.IndexOf("\"messageType\":\"SHARE_VIDEO_TWITTER\"") >= 0 ||
                    strData.IndexOf("\"messageType\":\"SHARE_VIDE_GFYCAT\"") >= 0 ||
                    strData.IndexOf("\"messageType\":\"SHARE_VIDEO_DISCORD\"") >= 0)
                {
                    try
                    {
                        RegistryWriteValue(RegistryHive.LocalMachine, RootRegPath + "\\Component\\Game_Summary\\Service", "Input", strData, RegistryValueKind.String);
                    } catch( Exception e ) { }
                } else if (strData.IndexOf("\"messageType\":\"DELETE_GAME_MATCH_INFO\"") >= 0)
                {
                    try
                    {
                        RegistryWriteValue(RegistryHive.LocalMachine, RootRegPath + "\\Component\\Game_Summary\\Service", "Input", strData, RegistryValueKind.String);
                    }
                    catch (Exception e) { }
                } else if (strData.IndexOf("\"messageType\":\"DELETE_MATCH_INFO\"") >= 0)
                {
                    try
                    {
                        RegistryWriteValue(RegistryHive.LocalMachine, RootRegPath + "\\Component\\Game_Summary\\Service", "Input", strData, RegistryValueKind.String);
                    }
                    catch (Exception e) { }
                } else if (strData.IndexOf("\"messageType\":\"DELETE_VIDEO\"") >= 0)
                {
                    try
                    {
                        RegistryWriteValue(RegistryHive.LocalMachine, RootRegPath + "\\Component\\Game_Summary\\Service", "Input", strData, RegistryValueKind.String);
                    }
                    catch (Exception e) { }
                }
            }
            else if (C_API.CompareBytes(RequestData, CMD_SetGamesEnable, 0, 2) == 0)
            {
                // The game ID is everything after the two command bytes, and a two-byte request
                // gives an empty ID.
                byte[] sSID = new byte[RequestData.Length - 2];
                Array.Copy(RequestData, 2, sSID, 0, sSID.Length);

                try
                {
                    // The inner try stops a failure while updating or sending the game list from
                    // skipping the service message and registry write that follow; it logs the
                    // stack trace, while the outer catch logs only the message.
                    try
                    {
                        if (PluginClass.gameData != null && PluginClass.gameData.List_GameData != null)
                        {
                            if( PluginClass.iGameHighlightOptionIndex >= -1 )
                            {
                                // The UTF-8 game ID is mapped through dicSupportGameIDs to a GUID,
                                // and every installed entry with that GUID gets its option at
                                // iGameHighlightOptionIndex switched on.
                                for (int i = 0; i < PluginClass.gameData.List_GameData.Count; i++)
                                {
                                    if (PluginClass.gameData.List_GameData.ElementAt(i).Installed)
                                        if (PluginClass.gameData.List_GameData.ElementAt(i).GUID == PluginClass.dicSupportGameIDs[Encoding.UTF8.GetString(sSID)])
                                            PluginClass.gameData.List_GameData.ElementAt(i).Option[PluginClass.iGameHighlightOptionIndex] = true;
                                }

                                // The whole game list, not just the changed entry, is serialized
                                // and sent with the 0x00 0x02 header in front; for example 300
                                // bytes of JSON give a 302-byte message.
                                byte[] sJsonContents = Encoding.UTF8.GetBytes(C_JSON.JSONSerializer(PluginClass.gameData));

                                byte[] sCmdJsonContents = {0, 2};
                                Array.Resize(ref sCmdJsonContents, 2 + sJsonContents.Length);
                                Array.Copy(sJsonContents, 0, sCmdJsonContents, 2, sJsonContents.Length);

                                DataCenter.Transfer_ToAPI("Base Module", sCmdJsonContents);
                            }
                        }
                    }
                    catch (Exception ex) { Log.LibLogWriter(string.Format("Prepare call base module failed! {0}", ex.StackTrace), true); }

                    // The service message keeps video_capture_enable true and carries the game ID
                    // with video_capture_game_enable set. The IsEnable flag is stored under the
                    // mapped GUID, so a lookup that throws skips the registry write and the count,
                    // and the outer catch logs it.
                    PluginClass.SetGameHighlightServiceInput((new inputData { messageType = Enum.GetName(typeof(messageType), messageType.VIDEO_SETTING_ENABLE), video_capture_enable = true, video_capture_game_id = Encoding.UTF8.GetString(sSID), video_capture_game_enable = true }));
                    PluginClass.SetSettingsInput(@"\Component\Game_Summary\Settings\Games\" + PluginClass.dicSupportGameIDs[Encoding.UTF8.GetString(sSID)], "IsEnable", 1, RegistryValueKind.DWord);

                    if (PluginClass.mDataCenter != null)
                    {
                        // Counts one use under the "9b" key, and only when a data center instance
                        // is present.
                        PluginClass.mDataCenter.DataCount("9b", 1);
                    }
                }
                catch (Exception ex) { Log.LibLogWriter(string.Format("Set game enable failed! {0}", ex.Message), true); }
            }
            else if (C_API.CompareBytes(RequestData, CMD_SetGamesDisable, 0, 2) == 0)
            {
                // Mirrors the enable branch: the same steps run with the option set to false,
                // video_capture_game_enable false and IsEnable 0.
                byte[] sSID = new byte[RequestData.Length - 2];
                Array.Copy(RequestData, 2, sSID, 0, sSID.Length);

                try
                {
                    try
                    {
                        if (PluginClass.gameData != null && PluginClass.gameData.List_GameData != null)
                        {
                            if (PluginClass.iGameHighlightOptionIndex >= -1)
                            {
                                for (int i = 0; i < PluginClass.gameData.List_GameData.Count; i++)
                                {
                                    if (PluginClass.gameData.List_GameData.ElementAt(i).Installed)
                                        if (PluginClass.gameData.List_GameData.ElementAt(i).GUID == PluginClass.dicSupportGameIDs[Encoding.UTF8.GetString(sSID)])
                                            PluginClass.gameData.List_GameData.ElementAt(i).Option[PluginClass.iGameHighlightOptionIndex] = false;
                                }

                                byte[] sJsonContents = Encoding.UTF8.GetBytes(C_JSON.JSONSerializer(PluginClass.gameData));

                                byte[] sCmdJsonContents = { 0, 2 };
                                Array.Resize(ref sCmdJsonContents, 2 + sJsonContents.Length);
                                Array.Copy(sJsonContents, 0, sCmdJsonContents, 2, sJsonContents.Length);

                                DataCenter.Transfer_ToAPI("Base Module", sCmdJsonContents);
                            }
                        }
                    }
                    catch (Exception ex) { Log.LibLogWriter(string.Format("Prepare call base module failed! {0}", ex.StackTrace), true); }


                    PluginClass.SetGameHighlightServiceInput((new inputData { messageType = Enum.GetName(typeof(messageType), messageType.VIDEO_SETTING_ENABLE), video_capture_enable = true, video_capture_game_id = Encoding.UTF8.GetString(sSID), video_capture_game_enable = false }));
                    PluginClass.SetSettingsInput(@"\Component\Game_Summary\Settings\Games\" + PluginClass.dicSupportGameIDs[Encoding.UTF8.GetString(sSID)], "IsEnable", 0, RegistryValueKind.DWord);

                    if (PluginClass.mDataCenter != null)
                    {
                        PluginClass.mDataCenter.DataCount("9b", 1);
                    }
                }
                catch (Exception ex) { Log.LibLogWriter(string.Format("Set game enable failed! {0}", ex.Message), true); }
            }
            else if (C_API.CompareBytes(RequestData, CMD_OpenHotkeySettingsManualCapture, 0, 3) == 0)
            {
                // Hotkey commands forward only a message type to the service and store nothing in
                // the registry.
                PluginClass.SetGameHighlightServiceInput((new inputData { messageType = Enum.GetName(typeof(messageType), messageType.HOTKEYS_REPLAY_CAPTURE) }));
            }
            else if (C_API.CompareBytes(RequestData, CMD_OpenHotkeySettingsShowHideHUDwindow, 0, 3) == 0)
            {
                PluginClass.SetGameHighlightServiceInput((new inputData { messageType = Enum.GetName(typeof(messageType), messageType.HOTKEYS_REPLAYHUD_HIDDEN) }));
            }
            else if (C_API.CompareBytes(RequestData, CMD_EnableHUDwindow, 0, 3) == 0)
            {
                // HUD enable and disable both send VIDEO_REPLAY_HUD_ENABLE with the flag, then
                // store it as IsEnableHUDwindow 1 or 0. This write is outside any try, but
                // RegistryWriteValue swallows its own failures.
                PluginClass.SetGameHighlightServiceInput((new inputData { messageType = Enum.GetName(typeof(messageType), messageType.VIDEO_REPLAY_HUD_ENABLE), video_replay_hud_enable = true }));
                RegistryWriteValue(RegistryHive.LocalMachine, RootRegPath + "\\Component\\Game_Summary\\Settings\\Capture", "IsEnableHUDwindow", 1, RegistryValueKind.DWord);

            }
            else if (C_API.CompareBytes(RequestData, CMD_DisableHUDwindow, 0, 3) == 0)
            {
                PluginClass.SetGameHighlightServiceInput((new inputData { messageType = Enum.GetName(typeof(messageType), messageType.VIDEO_REPLAY_HUD_ENABLE), video_replay_hud_enable = false }));
                RegistryWriteValue(RegistryHive.LocalMachine, RootRegPath + "\\Component\\Game_Summary\\Settings\\Capture", "IsEnableHUDwindow", 0, RegistryValueKind.DWord);
            }
            else if (RequestData.Length >= 4 && C_API.CompareBytes(RequestData, CMD_SetStorageAutoManageMode, 0, 3) == 0)
            {
                // The length check makes sure RequestData[3] exists. That byte is the size, 0 to
                // 255, so {0x12,0x01,0x01,0x14} sends and stores 20 and sets ManageMode to Auto.
                PluginClass.SetGameHighlightServiceInput((new inputData { messageType = Enum.GetName(typeof(messageType), messageType.VIDEO_SETTING_MAXSIZE), video_folder_size = Convert.ToInt32(RequestData[3]) }));
                RegistryWriteValue(RegistryHive.LocalMachine, RootRegPath + "\\Component\\Game_Summary\\Settings\\Storage", "ManageMode", "Auto", RegistryValueKind.String);
                RegistryWriteValue(RegistryHive.LocalMachine, RootRegPath + "\\Component\\Game_Summary\\Settings\\Storage", "FolderSize", Convert.ToInt32(RequestData[3]), RegistryValueKind.DWord);
            }
            else if (C_API.CompareBytes(RequestData, CMD_SetStorageManualManageMode, 0, 3) == 0)
            {
                // Manual mode sends -1 as the folder size and changes only ManageMode, leaving the
                // stored FolderSize as it was.
                PluginClass.SetGameHighlightServiceInput((new inputData { messageType = Enum.GetName(typeof(messageType), messageType.VIDEO_SETTING_MAXSIZE), video_folder_size = -1 }));
                RegistryWriteValue(RegistryHive.LocalMachine, RootRegPath + "\\Component\\Game_Summary\\Settings\\Storage", "ManageMode", "Manual", RegistryValueKind.String);
            }
            else if (C_API.CompareBytes(RequestData, CMD_GetStorageCurrentFolderSize, 0, 2) == 0)
            {
                // Only asks the service for the current size; this method's own reply is still the
                // single zero byte.
                PluginClass.SetGameHighlightServiceInput((new inputData { messageType = Enum.GetName(typeof(messageType), messageType.VIDEO_GETTING_CURRENT_FOLDER_SIZE) }));
            }
            else if (RequestData.Length >= 3 && C_API.CompareBytes(RequestData, CMD_SetStorageManageFolderSize, 0, 2) == 0)
            {
                // Needs a third byte holding the limit, 0 to 255; {0x12,0x03,0x32} sends 50 and
                // writes it to FolderSize without touching ManageMode.
                inputData data = new inputData();
                data.messageType = Enum.GetName(typeof(messageType), messageType.VIDEO_SETTING_MAXSIZE);
                data.video_folder_size = Convert.ToDouble(RequestData[2]);
                PluginClass.SetGameHighlightServiceInput(data);
                RegistryWriteValue(RegistryHive.LocalMachine, RootRegPath + @"\Component\Game_Summary\Settings\Storage", "FolderSize", data.video_folder_size, RegistryValueKind.DWord);
            }

            return new byte[1];
        }


        /// <summary>
        /// Each call creates a new JavaScriptSerializer with default settings, and the generic
        /// wrappers add no options of their own.
        /// </summary>
        static string JavaScriptSerialize<T>(T t)
        {
            JavaScriptSerializer javaScriptSerialize = new JavaScriptSerializer();
            return javaScriptSerialize.Serialize(t);
        }

        static T JavaScriptDeserialize<T>(string jsonString)
        {
            JavaScriptSerializer javaScriptSerialize = new JavaScriptSerializer();
            return javaScriptSerialize.Deserialize<T>(jsonString);
        }

        /// <summary>
        /// Opens the hive in the given view, 32-bit by default, and opens the subkey read-only.
        /// Returns the value, or null when the key or value is missing or any exception occurs, so
        /// a null result does not tell these cases apart.
        /// </summary>
        public static Object RegistryReadValue(
            RegistryHive hKey, string sRegPath, string sValueName,
            RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                RegistryKey hk = RegistryKey.OpenBaseKey(hKey, hKeyView);
                using (hk = hk.OpenSubKey(sRegPath, false))

                if (hk != null)
                {
                    return hk.GetValue(sValueName, null);
                }
            }
            catch (System.Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// CreateSubKey opens the key for writing and creates any missing part of the path, so a
        /// write needs no setup beforehand. Every exception, such as lacking rights to HKLM, is
        /// swallowed, so callers cannot tell whether the value was stored.
        /// </summary>
        public static void RegistryWriteValue(
            RegistryHive hKey, string sRegPath, string sValueName, Object sResult, RegistryValueKind valueKind,
            RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                RegistryKey hk = RegistryKey.OpenBaseKey(hKey, hKeyView);
                using (hk = hk.CreateSubKey(sRegPath))
                if (hk != null)
                {
                    hk.SetValue(sValueName, sResult, valueKind);
                }
            }
            catch (System.Exception)
            {
            }
        }
    }
}
