/*
 * Binds one game's event names to server events and turns them into trigger, start and stop
 * requests. The constructor fills the event map and application name, then runs the whole launch,
 * so creating the object makes its network calls. Incoming events pass first through the base
 * handler for the shared lifecycle events, then through this override. Single moments become
 * triggers, lobby and match-end states start the lobby event, and match start stops it. The two
 * key colour payloads cover the same keys, lit on launch and set to zero on close.
 */
using System;
using System.Collections.Generic;

namespace BrideTia
{
    public class Apex_Legend_AmbientLink : AmbientLinkObj
    {
        /// <summary>
        /// The map must be filled before LaunchApplication, which copies server flags into its
        /// entries. Five keys share the lobby event, so each lobby-like state starts the same
        /// server event.
        /// </summary>
        public Apex_Legend_AmbientLink()
        {
            game_id = 21566;
            applicatin_name = "Apex_Legend";

            dEventList = new Dictionary<string, events>()
            {
                { "events.kill", new events("sta_kill") },
                { "events.knockdown", new events("sta_knockdown") },
                { "events.knocked_out", new events("sta_knocked_out") },
                { "events.healed_from_ko", new events("sta_healed_from_ko") },
                { "events.sta_respawn", new events("sta_respawn") },
                { "events.death", new events("sta_death") },
                { "match_info.victory", new events("sta_victory") },
                { "game_info.phase.default", new events("sta_lobby") },
                { "events.match_end", new events("sta_lobby") },
                { "events.matchend", new events("sta_lobby") },
                { "events.match_start", new events("sta_lobby") },
                { "events.matchstart", new events("sta_lobby") },
                { "match_info.roster_0", new events("sta_lobby") }
            };

            // Lanuch application.
            this.LaunchApplication();
        }

        /// <summary>
        /// Any exception, such as a non-string value in the casts below or a missing map key, is
        /// caught and logged with the game id and event, so callers never see it.
        /// </summary>
        public override void EventInput(string game_event, object value)
        {
            try
            {
                // Common events for PELRAVEL companion application
                base.EventInput(game_event, value);

                // Only provides event when link process is completed
                if (IsAmbientLink)
                {
                    // events.revived passes this check but has no map entry, so the lookup below
                    // sends nothing for it.
                    if (game_event == "events.kill" ||
                        game_event == "events.knockdown" ||
                        game_event == "events.knocked_out" ||
                        game_event == "events.healed_from_ko" ||
                        game_event == "events.sta_respawn" ||
                        game_event == "events.death" ||
                        game_event == "events.revived")
                    {
                        if (dEventList.ContainsKey(game_event))
                        {
                            sendAmbientEvent(MethodType.trigger, user_token, dEventList[game_event].event_name);
                        }
                    }
                    else if (game_event == "match_info.victory")
                    {
                        // A null value sends nothing. Otherwise the value must be a string: "true"
                        // triggers the victory event, and any other string starts the lobby event
                        // again.
                        if (value != null)
                        {
                            if ((string)value == "true")
                            {
                                if (dEventList.ContainsKey(game_event))
                                {
                                    sendAmbientEvent(MethodType.trigger, user_token, dEventList[game_event].event_name);
                                }
                            }
                            else
                            {
                                sendAmbientEvent(MethodType.start, user_token, dEventList["game_info.phase.default"].event_name);
                            }
                        }
                    }
                    else if (game_event == "game_info.phase.default" ||
                        game_event == "events.match_end" || game_event == "events.matchend")
                    {
                        // Each of these keys is in the map and names the lobby event.
                        // game_info.phase.default also reaches the base handler, which has already
                        // sent a start for the same event.
                        sendAmbientEvent(MethodType.start, user_token, dEventList[game_event].event_name);
                    }
                    else if (game_event == "events.match_start" || game_event == "events.matchstart" ||
                        game_event == "match_info.roster_0")
                    {
                        // A null value is ignored until the event carries data. The stop closes
                        // whatever start/stop event was opened last, whatever name is passed.
                        if (value != null)  // until receiving eventdata(!=null)
                        {
                            sendAmbientEvent(MethodType.stop, user_token, lastStartStopEvent);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter($"EventInput game_id={game_id} game_event=\"{game_event}\" " +
                    $"({ex.Message})", true);
            }
        }

        /// <summary>
        /// Device body sent on keyboard.default: a default-mode keyboard list of keys, each turned
        /// on with its own RGB colour.
        /// </summary>
        protected override string DefaultHotkeyLED()
        {
            return "" +
                "{\"keyboard\":{" +
                    "\"mode\":\"default\"," +
                    "\"keycolors\":[" +
                    "{\"key\":\"87\",\"action\":\"on\",\"r\":255,\"g\":255,\"b\":255}," +
                    "{\"key\":\"65\",\"action\":\"on\",\"r\":255,\"g\":255,\"b\":255}," +
                    "{\"key\":\"83\",\"action\":\"on\",\"r\":255,\"g\":255,\"b\":255}," +
                    "{\"key\":\"68\",\"action\":\"on\",\"r\":255,\"g\":255,\"b\":255}," +
                    "{\"key\":\"49\",\"action\":\"on\",\"r\":255,\"g\":0,\"b\":0}," +
                    "{\"key\":\"50\",\"action\":\"on\",\"r\":255,\"g\":0,\"b\":0}," +
                    "{\"key\":\"51\",\"action\":\"on\",\"r\":255,\"g\":128,\"b\":0}," +
                    "{\"key\":\"52\",\"action\":\"on\",\"r\":0,\"g\":255,\"b\":0}," +
                    "{\"key\":\"81\",\"action\":\"on\",\"r\":255,\"g\":128,\"b\":0}," +
                    "{\"key\":\"90\",\"action\":\"on\",\"r\":255,\"g\":128,\"b\":0}," +
                    "{\"key\":\"69\",\"action\":\"on\",\"r\":255,\"g\":128,\"b\":0}," +
                    "{\"key\":\"88\",\"action\":\"on\",\"r\":255,\"g\":128,\"b\":0}," +
                    "{\"key\":\"9\",\"action\":\"on\",\"r\":255,\"g\":128,\"b\":0}," +
                    "{\"key\":\"73\",\"action\":\"on\",\"r\":255,\"g\":128,\"b\":0}," +
                    "{\"key\":\"77\",\"action\":\"on\",\"r\":255,\"g\":128,\"b\":0}," +
                    "{\"key\":\"66\",\"action\":\"on\",\"r\":255,\"g\":128,\"b\":0}," +
                    "{\"key\":\"86\",\"action\":\"on\",\"r\":255,\"g\":128,\"b\":0}," +
                    "{\"key\":\"82\",\"action\":\"on\",\"r\":255,\"g\":128,\"b\":0}," +
                    "{\"key\":\"71\",\"action\":\"on\",\"r\":255,\"g\":128,\"b\":0}," +
                    "{\"key\":\"72\",\"action\":\"on\",\"r\":255,\"g\":128,\"b\":0}," +
                    "{\"key\":\"78\",\"action\":\"on\",\"r\":255,\"g\":128,\"b\":0}" +
                    "]}}";
        }

        /// <summary>
        /// Lists the same keys in the same order as DefaultHotkeyLED with every channel at 0. It is
        /// sent on keyboard.empty, so closing zeroes exactly the keys lit at launch.
        /// </summary>
        protected override string DefaultHotkeyLEDClose()
        {
            return "" +
                "{\"keyboard\":{" +
                    "\"mode\":\"default\"," +
                    "\"keycolors\":[" +
                    "{\"key\":\"87\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"65\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"83\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"68\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"49\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"50\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"51\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"52\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"81\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"90\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"69\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"88\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"9\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"73\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"77\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"66\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"86\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"82\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"71\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"72\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"78\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}" +
                    "]}}";
        }
    }
}
