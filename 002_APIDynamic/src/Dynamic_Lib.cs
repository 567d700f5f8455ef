/*
 * Holds the message shape sent to the capture service and the static state shared across the
 * component.
 */
using CS_CommonAPI;


namespace API_Dynamic
{
    /// <summary>
    /// A message sets only the fields its type needs; the rest keep defaults, and video_folder_size
    /// -1 means manual storage.
    /// </summary>
    public class inputData
    {
        public string messageType { get; set; }
        public bool video_capture_enable { get; set; }
        public string video_capture_game_id { get; set; }
        public bool video_capture_game_enable { get; set; }
        public double video_folder_size { get; set; }

        public bool video_replay_hud_enable { get; set; } 
    }

    internal static class DataCenter
    {
        internal static int ComponentID;
        internal static string ComponentName = "Game_Summary";
        internal static string[] DisplayName = { "Game Summary" };
        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToAPI = null;
        internal static string sAdmins = "";
    }
}
