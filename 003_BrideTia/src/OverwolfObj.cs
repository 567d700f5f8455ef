/*
 * Keeps a per-game history of matches and the recorded videos attached to each, in a two-level
 * dictionary keyed by game id string and then by match key, and mirrors it to data files and a
 * registry value. The constructor reloads that history. LaunchApplication and CloseApplication
 * bracket a game session, and GameEventInput opens and closes matches from start and stop event
 * keys. GameVideoInput files each incoming video under the current match, a recently ended match,
 * the "other" bucket or a new entry. Changes made under a static lock are usually followed by a
 * re-sort, a full save and a time-stamped registry write that announces the change.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Management;

namespace BrideTia
{
    /// <summary>
    /// Instance fields hold one session's state, but both locks are static, so every instance
    /// serialises its match changes and its output writes against all other instances.
    /// </summary>
    public class OverwolfObj
    {
        /// <summary>
        /// Set true by LaunchApplication and set false only at the end of a CloseApplication that
        /// did not throw.
        /// </summary>
        public bool IsGameRunning;
        /// <summary>
        /// Id of the game in session, where 0 means none. Its string form is the outer key of the
        /// history, so game_id 7 uses the entry "7".
        /// </summary>
        public int game_id;
        /// <summary>
        /// Key of the current match, or the sentinel "other" when no match is open. GameEventInput
        /// sets it from a start event's time and resets it on stop, and CloseApplication also
        /// resets it.
        /// </summary>
        public string match_id = "other";
        /// <summary>
        /// Static and shared by all instances; guards the history during close, video and event
        /// handling.
        /// </summary>
        private static object MatchDataLocker = new object();
        /// <summary>
        /// Static lock that serialises registry notifications in updateMatchInformation, including
        /// those fired from background tasks.
        /// </summary>
        private static object OutputLocker = new object();
        /// <summary>
        /// The outer key is a game id string and the inner key is "other" or a match id. The inner
        /// dictionary's enumeration order, set by SortTheMatchInformation, is what the last and
        /// second-to-last lookups in GameVideoInput rely on.
        /// </summary>
        public Dictionary<string, Dictionary<string, pelravelCompanionMatchInfos>> dOverwolfGameMatchList = new Dictionary<string, Dictionary<string, pelravelCompanionMatchInfos>>();

        /// <summary>
        /// Loads saved history. The data file wins whenever it exists; only without it is the
        /// registry copy read, and a non-empty one is parsed and written to the data file. Any
        /// failure is logged and leaves the empty dictionary from the field initializer.
        /// </summary>
        public OverwolfObj()
        {
            try
            {
                if (File.Exists(Log.sOverwolfVideoInfosProgramDataPath))
                {
                    // JavaScriptSerializer reads a DateTime only in the "\/Date(ticks)\/" form, so
                    // any stored "/Date(" or ")/" with its backslash missing gets it back before
                    // parsing. The "\r" and "\n" patterns match real line breaks, not the
                    // two-character escape sequences.
                    string sOverwolfVideoInfos = File.ReadAllText(Log.sOverwolfVideoInfosProgramDataPath).Trim().Replace("\r", "").Replace("\n", "").Replace(@"""/Date", @"""\/Date").Replace(@")/""", @")\/""");
                    // A file that exists but is blank leaves the history empty, and the registry
                    // is not consulted, because that fallback sits only in the else branch.
                    if (sOverwolfVideoInfos != "")
                    {
                        dOverwolfGameMatchList = JavaScriptDeserialize<Dictionary<string, Dictionary<string, pelravelCompanionMatchInfos>>>(sOverwolfVideoInfos);
                    }
                }
                else
                {
                    // Reads the StorageData value of the MediaData key from the 32-bit view of
                    // HKLM. The result is null when the key or value is missing or the read
                    // throws.
                    Object sObject = RegistryReadValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\" + Program.CenterType + @"\Component\" + Program.ComponentName + @"\MediaData", @"StorageData");
                    if (sObject != null)
                    {
                        // The registry text gets only the date repair; line breaks are not
                        // stripped from it as they are from the file text.
                        string sOverwolfVideoInfos = Convert.ToString(sObject).Replace(@"""/Date", @"""\/Date").Replace(@")/""", @")\/""");
                        if (sOverwolfVideoInfos != "")
                        {
                            dOverwolfGameMatchList = JavaScriptDeserialize<Dictionary<string, Dictionary<string, pelravelCompanionMatchInfos>>>(sOverwolfVideoInfos);
                            // Writes the repaired registry text to the data file, so the file
                            // branch is taken on later starts.
                            Log.DataWriter(Log.sOverwolfVideoInfosProgramDataPath, sOverwolfVideoInfos);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any read or parse error is only logged; the object stays usable with whatever
                // dictionary it holds.
                Log.LibLogWriter("OverwolfObj init failed!", true);
            }
        }

        /// <summary>
        /// Starts a session without taking MatchDataLocker. It marks the game running, records its
        /// id and makes sure an inner dictionary exists for it, replacing a null history with an
        /// empty one first. With a game id of 0, only the two fields are set.
        /// </summary>
        public void LaunchApplication(int _game_id)
        {
            IsGameRunning = true;
            game_id = _game_id;
            if (game_id != 0)
            {
                if (dOverwolfGameMatchList == null)
                {
                    dOverwolfGameMatchList = new Dictionary<string, Dictionary<string, pelravelCompanionMatchInfos>>();
                }
                // Matches already stored for a relaunched game are kept; only a missing entry is
                // added.
                if (!dOverwolfGameMatchList.ContainsKey(game_id.ToString()))
                {
                    dOverwolfGameMatchList.Add(game_id.ToString(), new Dictionary<string, pelravelCompanionMatchInfos>());
                }
            }
        }

        /// <summary>
        /// Ends the session under MatchDataLocker. Every match of the current game still flagged
        /// open gets the current time as its end and is closed, with a sort and a full save after
        /// each. One notification then goes out for the last non-"other" key closed, and the
        /// session fields return to their idle values.
        /// </summary>
        public void CloseApplication()
        {
            lock (MatchDataLocker)
            {
                try
                {
                    if (game_id != 0)
                    {
                        if (dOverwolfGameMatchList.ContainsKey(game_id.ToString()))
                        {
                            // Holds the key of the last closed match other than "other". It stays
                            // empty when no such match was open, and then no notification is sent.
                            string sIndex = "";
                            for (int i = 0; i < dOverwolfGameMatchList[game_id.ToString()].Count; i++)
                            {
                                if (dOverwolfGameMatchList[game_id.ToString()].ElementAt(i).Value.match_open)
                                {
                                    dOverwolfGameMatchList[game_id.ToString()].ElementAt(i).Value.match_end_time = DateTime.Now;
                                    dOverwolfGameMatchList[game_id.ToString()].ElementAt(i).Value.match_open = false;
                                    // Re-sorting swaps in a new inner dictionary in match_id
                                    // order; the loop looks the dictionary up again by key and
                                    // index on each pass.
                                    SortTheMatchInformation(game_id.ToString());
                                    SaveGameMatchInfosToDB();
                                    if (dOverwolfGameMatchList[game_id.ToString()].ElementAt(i).Key != "other")
                                    {
                                        sIndex = dOverwolfGameMatchList[game_id.ToString()].ElementAt(i).Key;
                                    }
                                }
                            }

                            // Example: game_id 7 and closed match "123" give the index "7_123".
                            if (sIndex != "")
                            {
                                updateMatchInformation(game_id.ToString() + "_" + sIndex);
                            }
                        }
                    }
                    Log.LibLogWriter("CloseApplication!", false);
                    // Reached only if nothing above threw. On an exception, game_id, match_id and
                    // the running flag keep their values and the failure is only logged.
                    game_id = 0;
                    match_id = "other";
                    IsGameRunning = false;
                }
                catch (Exception e)
                {
                    Log.LibLogWriter($"CloseApplication failed : {e.Message}", false);
                }
            }
        }

        /// <summary>
        /// Files one video under a match, taking the first target that applies. A classId equal to
        /// game_id, or one whose value divided by 10 equals game_id, goes under game_id. Other
        /// classIds try their own entry, then the classId / 10 entry, and otherwise start a new
        /// entry. Within an entry the order is: the current match, the last and then the
        /// second-to-last match if not "other" and recently ended, then the "other" bucket when no
        /// match is open, and finally a new closed match.
        /// </summary>
        public void GameVideoInput(OverwolfGameVideo e)
        {
            lock (MatchDataLocker)
            {
                try
                {
                    // Example: game_id 42 accepts classId 42 and also 420 through 429, because
                    // integer division drops the last digit.
                    if (e.gameInfo.classId == game_id || e.gameInfo.classId / 10 == game_id)//Just recording video of the game you open
                    {
                        if (dOverwolfGameMatchList.ContainsKey(game_id.ToString()))
                        {
                            // Appending to the open match needs no re-sort, since no key changes,
                            // and this case sends no notification.
                            if (match_id != "other" && dOverwolfGameMatchList[game_id.ToString()].ContainsKey(match_id))//Situation游戏開啟時
                            {
                                dOverwolfGameMatchList[game_id.ToString()][match_id].match_video_infos.Add(e);
                                SaveGameMatchInfosToDB();
                            }
                            else //Situation影片處裡結束後新log放回上一筆match
                            {
                                // A video that arrives less than 30 seconds after the last match's
                                // end time joins that match. For a match that ended at 12:00:00, a
                                // video at 12:00:20 joins it and one at 12:00:31 does not. The
                                // "other" bucket is skipped because its end time follows video
                                // start times.
                                if (dOverwolfGameMatchList[game_id.ToString()].Count > 0)//比對最後一筆match資料紀錄時間
                                {
                                    if (dOverwolfGameMatchList[game_id.ToString()].ElementAt(dOverwolfGameMatchList[game_id.ToString()].Count - 1).Key != "other")
                                    {
                                        if (DateTime.Now - dOverwolfGameMatchList[game_id.ToString()].ElementAt(dOverwolfGameMatchList[game_id.ToString()].Count - 1).Value.match_end_time < new TimeSpan(0, 0, 30))
                                        {
                                            dOverwolfGameMatchList[game_id.ToString()].ElementAt(dOverwolfGameMatchList[game_id.ToString()].Count - 1).Value.match_video_infos.Add(e);
                                            SaveGameMatchInfosToDB();
                                            // The notification runs on a pool task after a
                                            // one-second pause, outside MatchDataLocker. It picks
                                            // its key by reading the inner dictionary's last entry
                                            // when the task runs, not when the task was queued,
                                            // and updateMatchInformation then adds its own 500 ms
                                            // wait.
                                            Task task = Task.Factory.StartNew(() => {
                                                System.Threading.Thread.Sleep(1000);
                                                updateMatchInformation(game_id.ToString() + "_" + dOverwolfGameMatchList[game_id.ToString()].ElementAt(dOverwolfGameMatchList[game_id.ToString()].Count - 1).Key);
                                            });
                                            return;
                                        }
                                    }
                                }
                                // Falls back to the second-to-last match, which covers a last
                                // entry that is "other" or that ended too long ago.
                                if (dOverwolfGameMatchList[game_id.ToString()].Count > 1)//比對倒數第二筆match資料紀錄時間
                                {
                                    if (dOverwolfGameMatchList[game_id.ToString()].ElementAt(dOverwolfGameMatchList[game_id.ToString()].Count - 2).Key != "other")
                                    {
                                        if (DateTime.Now - dOverwolfGameMatchList[game_id.ToString()].ElementAt(dOverwolfGameMatchList[game_id.ToString()].Count - 2).Value.match_end_time < new TimeSpan(0, 0, 30))
                                        {
                                            dOverwolfGameMatchList[game_id.ToString()].ElementAt(dOverwolfGameMatchList[game_id.ToString()].Count - 2).Value.match_video_infos.Add(e);
                                            SaveGameMatchInfosToDB();
                                            Task task = Task.Factory.StartNew(() => {
                                                System.Threading.Thread.Sleep(1000);
                                                updateMatchInformation(game_id.ToString() + "_" + dOverwolfGameMatchList[game_id.ToString()].ElementAt(dOverwolfGameMatchList[game_id.ToString()].Count - 2).Key);
                                            });
                                            return;
                                        }
                                    }
                                }


                                // With no match open, the video lands in the "other" bucket.
                                if (match_id == "other")
                                {
                                    if (dOverwolfGameMatchList[game_id.ToString()].ContainsKey("other"))
                                    {
                                        // The bucket's end time becomes this video's start time,
                                        // not the current time.
                                        dOverwolfGameMatchList[game_id.ToString()]["other"].match_end_time = e.start_time;
                                        dOverwolfGameMatchList[game_id.ToString()]["other"].match_video_infos.Add(e);
                                        SaveGameMatchInfosToDB();
                                        updateMatchInformation(game_id.ToString() + "_other");
                                    }
                                    else
                                    {
                                        // The first "other" video for this game creates the bucket
                                        // as a closed match. Here match_id is "other", so it also
                                        // serves as the key.
                                        pelravelCompanionMatchInfos match = new pelravelCompanionMatchInfos();
                                        match.match_id = "other";
                                        match.match_start_time = DateTime.Now;
                                        match.match_end_time = DateTime.Now;
                                        match.match_open = false;
                                        match.match_video_infos = new List<OverwolfGameVideo>();

                                        dOverwolfGameMatchList[game_id.ToString()].Add(match_id, match);
                                        dOverwolfGameMatchList[game_id.ToString()][match_id].match_video_infos.Add(e);
                                        SaveGameMatchInfosToDB();
                                        updateMatchInformation(game_id.ToString() + "_other");
                                    }
                                }
                                else
                                {
                                    // A match_id is set but has no entry under game_id, so a
                                    // closed match is created under that key. Unlike the "other"
                                    // path, no notification is sent.
                                    pelravelCompanionMatchInfos match = new pelravelCompanionMatchInfos();
                                    match.match_id = match_id;
                                    match.match_start_time = DateTime.Now;
                                    match.match_end_time = DateTime.Now;
                                    match.match_open = false;
                                    match.match_video_infos = new List<OverwolfGameVideo>();

                                    dOverwolfGameMatchList[game_id.ToString()].Add(match_id, match);
                                    dOverwolfGameMatchList[game_id.ToString()][match_id].match_video_infos.Add(e);
                                    SaveGameMatchInfosToDB();
                                }
                            }
                        }
                        else
                        {
                            // The game has no entry yet, so one is created holding a single closed
                            // match under the current match_id, which may be "other".
                            dOverwolfGameMatchList.Add(game_id.ToString(), new Dictionary<string, pelravelCompanionMatchInfos>());
                            pelravelCompanionMatchInfos match = new pelravelCompanionMatchInfos();
                            match.match_id = match_id;
                            match.match_start_time = DateTime.Now;
                            match.match_end_time = DateTime.Now;
                            match.match_open = false;
                            match.match_video_infos = new List<OverwolfGameVideo>();

                            dOverwolfGameMatchList[game_id.ToString()].Add(match_id, match);
                            dOverwolfGameMatchList[game_id.ToString()][match_id].match_video_infos.Add(e);
                            SaveGameMatchInfosToDB();
                        }
                    }
                    else//Record videos of related games
                    {
                        // Handles videos from other games, trying the classId entry first. In
                        // these paths a video whose events field is not null joins the last or
                        // second-to-last match however long ago it ended. New matches are keyed by
                        // the string form of e.time instead of match_id.
                        if (dOverwolfGameMatchList != null)
                        {
                            if (dOverwolfGameMatchList.ContainsKey(e.gameInfo.classId.ToString()))
                            {
                                // The current match_id is also looked up in the other game's
                                // entry, so a video arriving during an open match joins it when
                                // the same key exists there.
                                if (match_id != "other")
                                {
                                    if (dOverwolfGameMatchList[e.gameInfo.classId.ToString()].ContainsKey(match_id))
                                    {
                                        dOverwolfGameMatchList[e.gameInfo.classId.ToString()][match_id].match_video_infos.Add(e);
                                        SortTheMatchInformation(e.gameInfo.classId.ToString());
                                        SaveGameMatchInfosToDB();
                                        return;
                                    }
                                }
                                if (dOverwolfGameMatchList[e.gameInfo.classId.ToString()].Count > 0)//比對最後一筆match資料紀錄時間
                                {
                                    if (dOverwolfGameMatchList[e.gameInfo.classId.ToString()].ElementAt(dOverwolfGameMatchList[e.gameInfo.classId.ToString()].Count - 1).Key != "other")
                                    {
                                        // Skipped only when e.events is null and the gap is 30
                                        // seconds or more.
                                        if (e.events != null || DateTime.Now - dOverwolfGameMatchList[e.gameInfo.classId.ToString()].ElementAt(dOverwolfGameMatchList[e.gameInfo.classId.ToString()].Count - 1).Value.match_end_time < new TimeSpan(0, 0, 30))
                                        {
                                            dOverwolfGameMatchList[e.gameInfo.classId.ToString()].ElementAt(dOverwolfGameMatchList[e.gameInfo.classId.ToString()].Count - 1).Value.match_video_infos.Add(e);
                                            SortTheMatchInformation(e.gameInfo.classId.ToString());
                                            SaveGameMatchInfosToDB();
                                            Task task = Task.Factory.StartNew(() => {
                                                System.Threading.Thread.Sleep(1000);
                                                updateMatchInformation(e.gameInfo.classId.ToString() + "_" + dOverwolfGameMatchList[e.gameInfo.classId.ToString()].ElementAt(dOverwolfGameMatchList[e.gameInfo.classId.ToString()].Count - 1).Key);
                                            });
                                            return;
                                        }
                                    }
                                }
                                if (dOverwolfGameMatchList[e.gameInfo.classId.ToString()].Count > 1)//比對倒數第二筆match資料紀錄時間
                                {
                                    if (dOverwolfGameMatchList[e.gameInfo.classId.ToString()].ElementAt(dOverwolfGameMatchList[e.gameInfo.classId.ToString()].Count - 2).Key != "other")
                                    {
                                        if (e.events != null || DateTime.Now - dOverwolfGameMatchList[e.gameInfo.classId.ToString()].ElementAt(dOverwolfGameMatchList[e.gameInfo.classId.ToString()].Count - 2).Value.match_end_time < new TimeSpan(0, 0, 30))
                                        {
                                            dOverwolfGameMatchList[e.gameInfo.classId.ToString()].ElementAt(dOverwolfGameMatchList[e.gameInfo.classId.ToString()].Count - 2).Value.match_video_infos.Add(e);
                                            SortTheMatchInformation(e.gameInfo.classId.ToString());
                                            SaveGameMatchInfosToDB();
                                            Task task = Task.Factory.StartNew(() => {
                                                System.Threading.Thread.Sleep(1000);
                                                updateMatchInformation(e.gameInfo.classId.ToString() + "_" + dOverwolfGameMatchList[e.gameInfo.classId.ToString()].ElementAt(dOverwolfGameMatchList[e.gameInfo.classId.ToString()].Count - 2).Key);
                                            });
                                            return;
                                        }
                                    }
                                }

                                if (match_id == "other")
                                {
                                    if (dOverwolfGameMatchList[e.gameInfo.classId.ToString()].ContainsKey("other"))
                                    {
                                        // As with the game in session, the "other" bucket's end
                                        // time takes the video's start time.
                                        dOverwolfGameMatchList[e.gameInfo.classId.ToString()]["other"].match_end_time = e.start_time;
                                        dOverwolfGameMatchList[e.gameInfo.classId.ToString()]["other"].match_video_infos.Add(e);
                                        SortTheMatchInformation(e.gameInfo.classId.ToString());
                                        SaveGameMatchInfosToDB();
                                        updateMatchInformation(game_id.ToString() + "_other");
                                        return;
                                    }
                                    else
                                    {
                                        pelravelCompanionMatchInfos match = new pelravelCompanionMatchInfos();
                                        // The string form of e.time is both key and match_id. A
                                        // second video with the same time string in this entry
                                        // makes Add throw, which the outer catch logs.
                                        match.match_id = e.time.ToString();
                                        match.match_start_time = DateTime.Now;
                                        match.match_end_time = DateTime.Now;
                                        match.match_open = false;
                                        match.match_video_infos = new List<OverwolfGameVideo>();

                                        dOverwolfGameMatchList[e.gameInfo.classId.ToString()].Add(match.match_id, match);
                                        dOverwolfGameMatchList[e.gameInfo.classId.ToString()][match.match_id].match_video_infos.Add(e);
                                        SortTheMatchInformation(e.gameInfo.classId.ToString());
                                        SaveGameMatchInfosToDB();
                                        updateMatchInformation(game_id.ToString() + "_other");
                                        return;
                                    }
                                }
                                else
                                {
                                    pelravelCompanionMatchInfos match = new pelravelCompanionMatchInfos();
                                    match.match_id = e.time.ToString();
                                    match.match_start_time = DateTime.Now;
                                    match.match_end_time = DateTime.Now;
                                    match.match_open = false;
                                    match.match_video_infos = new List<OverwolfGameVideo>();

                                    dOverwolfGameMatchList[e.gameInfo.classId.ToString()].Add(match.match_id, match);
                                    dOverwolfGameMatchList[e.gameInfo.classId.ToString()][match.match_id].match_video_infos.Add(e);
                                    SortTheMatchInformation(e.gameInfo.classId.ToString());
                                    SaveGameMatchInfosToDB();
                                    return;
                                }
                            }
                        }
                        // Reached only when the classId entry is missing, because every branch
                        // above returns once that entry exists. Example: classId 4213 is tried
                        // under "421".
                        if (dOverwolfGameMatchList != null)//Determine whether it is a subgame of the game you open
                        {
                            if (dOverwolfGameMatchList.ContainsKey((e.gameInfo.classId / 10).ToString()))
                            {
                                if (match_id != "other")
                                {
                                    if (dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()].ContainsKey(match_id))
                                    {
                                        dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()][match_id].match_video_infos.Add(e);
                                        SortTheMatchInformation((e.gameInfo.classId / 10).ToString());
                                        SaveGameMatchInfosToDB();
                                        return;
                                    }
                                }
                                if (dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()].Count > 0)
                                {
                                    if (dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()].ElementAt(dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()].Count - 1).Key != "other")
                                    {
                                        // The recent-end window here is one minute instead of 30
                                        // seconds, and a video with events still joins whatever
                                        // the gap.
                                        if (e.events != null || DateTime.Now - dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()].ElementAt(dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()].Count - 1).Value.match_end_time < new TimeSpan(0, 1, 0))
                                        {
                                            dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()].ElementAt(dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()].Count - 1).Value.match_video_infos.Add(e);
                                            SortTheMatchInformation((e.gameInfo.classId / 10).ToString());
                                            SaveGameMatchInfosToDB();
                                            Task task = Task.Factory.StartNew(() => {
                                                System.Threading.Thread.Sleep(1000);
                                                updateMatchInformation((e.gameInfo.classId / 10).ToString() + "_" + dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()].ElementAt(dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()].Count - 1).Key);
                                            });
                                            return;
                                        }
                                    }
                                }
                                if (dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()].Count > 1)
                                {
                                    if (dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()].ElementAt(dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()].Count - 2).Key != "other")
                                    {
                                        if (e.events != null || DateTime.Now - dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()].ElementAt(dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()].Count - 2).Value.match_end_time < new TimeSpan(0, 1, 0))
                                        {
                                            dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()].ElementAt(dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()].Count - 2).Value.match_video_infos.Add(e);
                                            SortTheMatchInformation((e.gameInfo.classId / 10).ToString());
                                            SaveGameMatchInfosToDB();
                                            Task task = Task.Factory.StartNew(() => {
                                                System.Threading.Thread.Sleep(1000);
                                                updateMatchInformation((e.gameInfo.classId / 10).ToString() + "_" + dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()].ElementAt(dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()].Count - 2).Key);
                                            });
                                            return;
                                        }
                                    }
                                }

                                if (match_id == "other")
                                {
                                    if (dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()].ContainsKey("other"))
                                    {
                                        dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()]["other"].match_end_time = e.start_time;
                                        dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()]["other"].match_video_infos.Add(e);
                                        SortTheMatchInformation((e.gameInfo.classId / 10).ToString());
                                        SaveGameMatchInfosToDB();
                                        updateMatchInformation(game_id.ToString() + "_other");
                                        return;
                                    }
                                    else
                                    {
                                        pelravelCompanionMatchInfos match = new pelravelCompanionMatchInfos();
                                        match.match_id = e.time.ToString();
                                        match.match_start_time = DateTime.Now;
                                        match.match_end_time = DateTime.Now;
                                        match.match_open = false;
                                        match.match_video_infos = new List<OverwolfGameVideo>();

                                        dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()].Add(match.match_id, match);
                                        dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()][match.match_id].match_video_infos.Add(e);
                                        SortTheMatchInformation((e.gameInfo.classId / 10).ToString());
                                        SaveGameMatchInfosToDB();
                                        updateMatchInformation(game_id.ToString() + "_other");
                                        return;
                                    }
                                }
                                else
                                {
                                    pelravelCompanionMatchInfos match = new pelravelCompanionMatchInfos();
                                    match.match_id = e.time.ToString();
                                    match.match_start_time = DateTime.Now;
                                    match.match_end_time = DateTime.Now;
                                    match.match_open = false;
                                    match.match_video_infos = new List<OverwolfGameVideo>();

                                    dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()].Add(match.match_id, match);
                                    dOverwolfGameMatchList[(e.gameInfo.classId / 10).ToString()][match.match_id].match_video_infos.Add(e);
                                    SortTheMatchInformation((e.gameInfo.classId / 10).ToString());
                                    SaveGameMatchInfosToDB();
                                    return;
                                }
                            }
                        }

                        // Neither classId nor classId / 10 has an entry. A new entry keyed by
                        // classId is started with one closed match keyed by the string form of
                        // e.time, and a null history makes Add throw into the catch below.
                        dOverwolfGameMatchList.Add(e.gameInfo.classId.ToString(), new Dictionary<string, pelravelCompanionMatchInfos>());
                        pelravelCompanionMatchInfos _match = new pelravelCompanionMatchInfos();
                        _match.match_id = e.time.ToString();
                        _match.match_start_time = DateTime.Now;
                        _match.match_end_time = DateTime.Now;
                        _match.match_open = false;
                        _match.match_video_infos = new List<OverwolfGameVideo>();

                        dOverwolfGameMatchList[e.gameInfo.classId.ToString()].Add(_match.match_id, _match);
                        dOverwolfGameMatchList[e.gameInfo.classId.ToString()][_match.match_id].match_video_infos.Add(e);
                        SortTheMatchInformation(e.gameInfo.classId.ToString());
                        SaveGameMatchInfosToDB();
                    }
                }
                catch (Exception err)
                {
                    Log.LibLogWriter($"GameVideoInput failed : {err.Message}", false);
                }
            }
        }

        /// <summary>
        /// Sets match boundaries from game events. A start needs capture enabled for game_id, the
        /// lower-cased key listed in the matchStart table for that game, and a non-null events
        /// field. A stop needs the key in matchStop and a non-null events field, but not the
        /// capture flag. Other events are ignored, and because the method is virtual a subclass can
        /// replace this routing.
        /// </summary>
        public virtual void GameEventInput(OverwolfGameEvent e)
        {
            // The event key is lower-cased before lookup, so a table key matches only in lower
            // case unless the table's comparer ignores case.
            if (OverwolfDefine.gameCaptureEnable.ContainsKey(game_id.ToString()) && OverwolfDefine.gameCaptureEnable[game_id.ToString()] && OverwolfDefine.matchStart.ContainsKey(game_id.ToString()) && OverwolfDefine.matchStart[game_id.ToString()].ContainsKey(e.key.ToLower()) && e.events != null)
            {
                lock (MatchDataLocker)
                {
                    try
                    {
                        // A start while another match is open first closes that match, stamping
                        // its end time, saving and notifying, before the new one opens.
                        if (match_id != "other")
                        {
                            if (dOverwolfGameMatchList.ContainsKey(game_id.ToString()) && dOverwolfGameMatchList[game_id.ToString()].ContainsKey(match_id))
                            {
                                dOverwolfGameMatchList[game_id.ToString()][match_id].match_end_time = DateTime.Now;
                                dOverwolfGameMatchList[game_id.ToString()][match_id].match_open = false;
                                SortTheMatchInformation(game_id.ToString());
                                SaveGameMatchInfosToDB();
                                updateMatchInformation(game_id.ToString() + "_" + match_id);
                            }
                            match_id = "other";
                        }

                        // Example: an event whose time prints as "12345" opens match "12345".
                        match_id = e.time.ToString();
                        if (dOverwolfGameMatchList.ContainsKey(game_id.ToString()))
                        {
                            pelravelCompanionMatchInfos match = new pelravelCompanionMatchInfos();
                            match.match_id = match_id;
                            // The start time comes from the event's trigger_time, while end times
                            // elsewhere use the local clock.
                            match.match_start_time = e.trigger_time;
                            match.match_video_infos = new List<OverwolfGameVideo>();
                            match.match_open = true;


                            // A repeated start with the same time string keeps the existing match
                            // and skips the registry flag.
                            if (!dOverwolfGameMatchList[game_id.ToString()].ContainsKey(match.match_id))
                            {
                                dOverwolfGameMatchList[game_id.ToString()].Add(match.match_id, match);
                                SortTheMatchInformation(game_id.ToString());
                                // The new match is not saved here; it reaches storage with the
                                // next SaveGameMatchInfosToDB. The hhmmssfff suffix uses a 12-hour
                                // clock with milliseconds, such as "update-match_031507250", so
                                // back-to-back writes differ in value.
                                RegistryWriteValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\" + Program.CenterType + @"\Component\" + Program.ComponentName + @"\Service", "OutputCollectionUpdate", "update-match_" + DateTime.Now.ToString("hhmmssfff"), RegistryValueKind.String);
                            }
                        }
                        else
                        {
                            // With no entry for the game yet, a new one is built that holds just
                            // the new open match.
                            pelravelCompanionMatchInfos match = new pelravelCompanionMatchInfos();
                            match.match_id = match_id;
                            match.match_start_time = e.trigger_time;
                            match.match_video_infos = new List<OverwolfGameVideo>();
                            match.match_open = true;
                            Dictionary<string, pelravelCompanionMatchInfos> dicMatch = new Dictionary<string, pelravelCompanionMatchInfos>();
                            dicMatch.Add(e.time.ToString(), match);
                            dOverwolfGameMatchList.Add(game_id.ToString(), dicMatch);
                            SortTheMatchInformation(game_id.ToString());
                            RegistryWriteValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\" + Program.CenterType + @"\Component\" + Program.ComponentName + @"\Service", "OutputCollectionUpdate", "update-match_" + DateTime.Now.ToString("hhmmssfff"), RegistryValueKind.String);
                        }
                    }
                    catch (Exception err)
                    {
                        Log.LibLogWriter($"GameEventInput matchStart failed : {err.Message}", false);
                    }
                }
            }
            else if (OverwolfDefine.matchStop.ContainsKey(game_id.ToString()) && OverwolfDefine.matchStop[game_id.ToString()].ContainsKey(e.key.ToLower()) && e.events != null)
            {
                lock (MatchDataLocker)
                {
                    try
                    {
                        // Stop acts only on a match still open, but match_id returns to "other"
                        // either way, so later videos take the fallback paths.
                        if (dOverwolfGameMatchList.ContainsKey(game_id.ToString()) && dOverwolfGameMatchList[game_id.ToString()].ContainsKey(match_id) && dOverwolfGameMatchList[game_id.ToString()][match_id].match_open)
                        {
                            dOverwolfGameMatchList[game_id.ToString()][match_id].match_end_time = DateTime.Now;
                            dOverwolfGameMatchList[game_id.ToString()][match_id].match_open = false;
                            SortTheMatchInformation(game_id.ToString());
                            SaveGameMatchInfosToDB();
                            updateMatchInformation(game_id.ToString() + "_" + match_id);
                        }
                        match_id = "other";
                    }
                    catch (Exception err)
                    {
                        Log.LibLogWriter($"GameEventInput matchStop failed : {err.Message}", false);
                    }
                }
            }
        }

        /// <summary>
        /// Serializes the whole history on every call and writes the same text to the registry
        /// value and to two data files. A failed registry write is logged and the file writes still
        /// run, but a serialization failure skips all three. Within this class, every call is made
        /// while MatchDataLocker is held.
        /// </summary>
        public void SaveGameMatchInfosToDB()
        {
            try
            {
                // Serializing under the caller's lock captures the history at a single point in
                // time.
                string sOverwolfVideoInfos = JavaScriptSerialize(dOverwolfGameMatchList);
                try
                {
                    RegistryWriteValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\" + Program.CenterType + @"\Component\" + Program.ComponentName + @"\MediaData", @"StorageData", sOverwolfVideoInfos, RegistryValueKind.String);
                }
                catch (Exception e)
                {
                    Log.LibLogWriter("SaveGameMatchInfos registry write failed! (" + e.Message + ")", true);
                }
                // Both data files get identical text; the first path is the one the constructor
                // reads back.
                Log.DataWriter(Log.sOverwolfVideoInfosProgramDataPath, sOverwolfVideoInfos);
                Log.DataWriter(Log.sOverwolfVideoInfosPath, sOverwolfVideoInfos);
            }
            catch (Exception e)
            {
                Log.LibLogWriter("SaveGameMatchInfos failed! (" + e.Message + ")", true);
            }
        }

        /// <summary>
        /// Creates a new serializer with default settings for each call, so its default maximum
        /// JSON length applies to the whole history.
        /// </summary>
        protected string JavaScriptSerialize<T>(T t)
        {
            var oJavaScriptSerializer = new JavaScriptSerializer();
            return oJavaScriptSerializer.Serialize(t);
        }
        /// <summary>
        /// Throws on malformed text; both callers sit inside the constructor's catch.
        /// </summary>
        protected T JavaScriptDeserialize<T>(string jsonString)
        {
            var oJavaScriptSerializer = new JavaScriptSerializer();
            return oJavaScriptSerializer.Deserialize<T>(jsonString);
        }

        /// <summary>
        /// Announces a change by writing a string to the Output value of the component's Service
        /// key. It waits 500 ms inside OutputLocker, so writes from concurrent callers are spaced
        /// at least that far apart. Example: sIndex "7_123" at 3:15:07.250 writes
        /// "update-video7_123_031507250", and an empty sIndex writes "update-video_031507250". A
        /// non-empty otherUpdate is written as given and sIndex is ignored.
        /// </summary>
        public static void updateMatchInformation(string sIndex, string otherUpdate = "")
        {
            lock (OutputLocker)
            {
                try
                {
                    Thread.Sleep(500);
                    if (otherUpdate == "")
                    {
                        if (sIndex != "")
                        {
                            sIndex = "update-video" + sIndex + "_" + DateTime.Now.ToString("hhmmssfff");
                            RegistryWriteValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\" + Program.CenterType + @"\Component\" + Program.ComponentName + @"\Service", "Output", sIndex, RegistryValueKind.String);
                        }
                        else
                        {
                            sIndex = "update-video_" + DateTime.Now.ToString("hhmmssfff");
                            RegistryWriteValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\" + Program.CenterType + @"\Component\" + Program.ComponentName + @"\Service", "Output", sIndex, RegistryValueKind.String);
                        }
                    }
                    else
                    {
                        RegistryWriteValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\" + Program.CenterType + @"\Component\" + Program.ComponentName + @"\Service", "Output", otherUpdate, RegistryValueKind.String);
                    }
                }
                catch (Exception e)
                {
                    Log.LibLogWriter("updateMatchInformation failed : " + e.Message, true);
                }
            }
        }

        /// <summary>
        /// Rebuilds the inner dictionary for sGameId in ascending match_id order and swaps it in,
        /// so enumeration and ElementAt follow that order. Comparison is by string, so "10" sorts
        /// before "9". An unknown game id does nothing, and an exception is logged and leaves the
        /// old dictionary in place.
        /// </summary>
        public void SortTheMatchInformation(string sGameId)
        {
            if (dOverwolfGameMatchList.ContainsKey(sGameId))
            {
                try
                {
                    dOverwolfGameMatchList[sGameId] = dOverwolfGameMatchList[sGameId].OrderBy(e => e.Value.match_id).ToDictionary(keyvalue => keyvalue.Key, keyvalue => keyvalue.Value);
                }
                catch (Exception err)
                {
                    Log.LibLogWriter($"SortTheMatchInformation failed! (" + err.Message + ")", true);
                }
            }
        }

        /// <summary>
        /// Returns the named value from a subkey opened read-only in the given hive and view,
        /// 32-bit by default. It returns null when the subkey is missing or anything throws, and
        /// errors are not logged.
        /// </summary>
        public static Object RegistryReadValue(RegistryHive hKey, string sRegPath, string sValueName, RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                RegistryKey registryKey = RegistryKey.OpenBaseKey(hKey, hKeyView);
                using (registryKey = registryKey.OpenSubKey(sRegPath, false))
                if (registryKey != null)
                {
                    return registryKey.GetValue(sValueName);
                }
            }
            catch (Exception err)
            {
            }
            return null;
        }
        /// <summary>
        /// Creates the subkey path if needed and sets the value with the given kind. Every
        /// exception is swallowed, so callers cannot tell whether the write happened.
        /// </summary>
        public static void RegistryWriteValue(RegistryHive hKey, string sRegPath, string sValueName, Object sResult, RegistryValueKind valueKind, RegistryView hKeyView = RegistryView.Registry32)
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
            catch (Exception err)
            {
            }
        }

    }
}
