/*
 * Handles games whose match start and end are known from OverwolfDefine's tables. Each subclass
 * only fixes a game id and an application name. The constructor maps the default phase key and
 * every match-start and match-stop key of that game to the "sta_lobby" event, then launches the
 * application. EventInput first hands each event to the base class; after that, while the link is
 * active, a stop key starts the lobby effect and a start key with a value stops the last
 * start/stop effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrideTia
{
    /// <summary>
    /// Link of a game whose events are the match keys of OverwolfDefine: the lobby effect runs as a
    /// start/stop effect between matches, ended by a match-start key and started again by a
    /// match-stop key, as Apex_Legend_AmbientLink does with its own keys.
    /// </summary>
    public class Match_AmbientLink : AmbientLinkObj
    {
        public Match_AmbientLink(int _game_id, string _applicatin_name)
        {
            game_id = _game_id;
            applicatin_name = _applicatin_name;

            dEventList = new Dictionary<string, events>() { { "game_info.phase.default", new events("sta_lobby") } };
            // Both lookups throw KeyNotFoundException when the game id is missing from a table. A
            // key found in both tables gets one entry, because the indexer overwrites.
            foreach (string key in OverwolfDefine.matchStart[game_id.ToString()].Keys.Concat(OverwolfDefine.matchStop[game_id.ToString()].Keys))
            {
                dEventList[key] = new events("sta_lobby");
            }

            // Lanuch application.
            this.LaunchApplication();
        }

        public override void EventInput(string game_event, object value)
        {
            try
            {
                base.EventInput(game_event, value);

                if (IsAmbientLink)
                {
                    // Stop keys are checked first, so a key in both tables counts as a stop.
                    if (OverwolfDefine.matchStop[game_id.ToString()].ContainsKey(game_event))
                    {
                        sendAmbientEvent(MethodType.start, user_token, dEventList[game_event].event_name);
                    }
                    else if (OverwolfDefine.matchStart[game_id.ToString()].ContainsKey(game_event) && value != null)
                    {
                        sendAmbientEvent(MethodType.stop, user_token, lastStartStopEvent);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a game id missing from the tables, is logged as an
                // error and not thrown again.
                Log.LibLogWriter($"EventInput game_id={game_id} game_event=\"{game_event}\" " +
                    $"({ex.Message})", true);
            }
        }
    }

    /// <summary>
    /// Each class below only passes its game id and application name to the base constructor.
    /// </summary>
    public class Fortnite_AmbientLink : Match_AmbientLink { public Fortnite_AmbientLink() : base(21216, "Fortnite") { } }

    public class League_of_Legends_AmbientLink : Match_AmbientLink { public League_of_Legends_AmbientLink() : base(5426, "League_of_Legends") { } }

    public class PUBG_AmbientLink : Match_AmbientLink { public PUBG_AmbientLink() : base(10906, "PUBG") { } }

    public class Valorant_AmbientLink : Match_AmbientLink { public Valorant_AmbientLink() : base(21640, "Valorant") { } }

    public class Overwatch_AmbientLink : Match_AmbientLink { public Overwatch_AmbientLink() : base(10844, "Overwatch") { } }

    public class Heroes_of_the_Storm_AmbientLink : Match_AmbientLink { public Heroes_of_the_Storm_AmbientLink() : base(10624, "Heroes_of_the_Storm") { } }

    public class Rainbow_Six_AmbientLink : Match_AmbientLink { public Rainbow_Six_AmbientLink() : base(10826, "Rainbow_Six") { } }
}
