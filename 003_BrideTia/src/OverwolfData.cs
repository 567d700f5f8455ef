using System;
using System.Collections.Generic;

namespace BrideTia
{
    /// <summary>
    /// The messages of the game-events client and the match records kept from them. Property names
    /// are the JSON keys (a GAME_EVENT's "event" arrives renamed to "events").
    /// </summary>
    public class OverwolfGameEvent
    {
        public string messageType { get; set; }
        public string key { get; set; }
        public object events { get; set; }
        public long time { get; set; }
        public DateTime trigger_time { get; set; }
    }

    public class OverwolfGameStatus
    {
        public string messageType { get; set; }
        public bool isRunning { get; set; }
        public int lastGameID { get; set; }
    }

    public class OverwolfGameInfo
    {
        public int classId { get; set; }
    }

    public class OverwolfGameVideo
    {
        public string messageType { get; set; }
        public OverwolfGameInfo gameInfo { get; set; }
        public string path { get; set; }
        public string thumbnailPath { get; set; }
        public object events { get; set; }
        public long time { get; set; }
        public DateTime start_time { get; set; }
    }

    /// <summary>One match of a game and the videos recorded in it; keyed by match_id under the game id.</summary>
    public class pelravelCompanionMatchInfos
    {
        public string match_id { get; set; }
        public DateTime match_start_time { get; set; }
        public DateTime match_end_time { get; set; }
        public bool match_open { get; set; }
        public List<OverwolfGameVideo> match_video_infos { get; set; }
    }

    public class TransferData
    {
        public string messageType { get; set; }
        public string video_capture_game_id { get; set; }
        public bool video_capture_game_enable { get; set; }
        public double video_current_folder_size { get; set; }
    }

    public class HotkeyData
    {
        public string messageType { get; set; }
        public string source { get; set; }
        public string hotkey { get; set; }
    }

    /// <summary>A DELETE_* request of the mailbox: the game, the match and the video's index in it.</summary>
    public class deleteObj
    {
        public string messageType { get; set; }
        public string game_id { get; set; }
        public string match_id { get; set; }
        public int video_index { get; set; }
    }
}
