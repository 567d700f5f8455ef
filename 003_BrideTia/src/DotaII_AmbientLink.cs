/*
 * Binds one game's events to server events; the constructor fills the map and name and then
 * launches, so construction makes the network calls. Kills, assists and deaths become triggers.
 * The match state value chooses between starting the loading-screen event and stopping the last
 * started event, and a null pseudo match id starts the lobby event. Shared lifecycle events are
 * handled by the base before the override's own checks, and the two key colour payloads light and
 * then zero the same keys.
 */
using System;
using System.Collections.Generic;

namespace BrideTia
{
    public class DotaII_AmbientLink : AmbientLinkObj
    {
        /// <summary>
        /// Match state keys are stored as the event name plus "." plus the state value, matching
        /// the composite lookup in EventInput.
        /// </summary>
        public DotaII_AmbientLink()
        {
            game_id = 7314;
            applicatin_name = "DOTA2";

            dEventList = new Dictionary<string, events>()
            {
                { "events.kill", new events("sta_kill") },
                { "events.assist", new events("sta_knockout") },
                { "events.death", new events("sta_death") },
                { "game.match_state.DOTA_GAMERULES_STATE_PRE_GAME", new events("sta_loading_screen") },
                { "game.match_state.DOTA_GAMERULES_STATE_GAME_IN_PROGRESS", new events("sta_loading_screen") },
                { "match_info.pseudo_match_id", new events("sta_lobby") },
                { "game_info.phase.default", new events("sta_lobby") },
            };

            // Lanuch application.
            this.LaunchApplication();
        }

        /// <summary>
        /// Exceptions, including a failed string cast of value or a missing map key, are logged
        /// with the game id and event and not rethrown.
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
                    if (game_event == "events.kill" || game_event == "events.assist" || game_event == "events.death")
                    {
                        if (dEventList.ContainsKey(game_event))
                        {
                            sendAmbientEvent(MethodType.trigger, user_token, dEventList[game_event].event_name);
                        }
                    }
                    else if (game_event == "game.match_state")
                    {
                        // Null is ignored, as is any value other than the two states checked
                        // below.
                        if (value != null)
                        {
                            if ((string)value == "DOTA_GAMERULES_STATE_PRE_GAME")
                            {
                                // For example, value DOTA_GAMERULES_STATE_PRE_GAME looks up
                                // "game.match_state.DOTA_GAMERULES_STATE_PRE_GAME" and starts
                                // sta_loading_screen.
                                if (dEventList.ContainsKey(game_event + "." + (string)value))
                                {
                                    sendAmbientEvent(MethodType.start, user_token, dEventList[game_event + "." + (string)value].event_name);
                                }
                            }
                            else if ((string)value == "DOTA_GAMERULES_STATE_GAME_IN_PROGRESS")
                            {
                                // The stop closes the recorded start event, whichever it was; the
                                // map's in-progress entry is not read here.
                                sendAmbientEvent(MethodType.stop, user_token, lastStartStopEvent);
                            }
                        }
                    }
                    else if (game_event == "match_info.pseudo_match_id")
                    {
                        // Only a null value starts the lobby event; any non-null id is ignored.
                        if (value == null)
                        {
                            sendAmbientEvent(MethodType.start, user_token, dEventList[game_event].event_name);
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
        /// Device body for keyboard.default, listing fixed keys with RGB colours.
        /// DefaultHotkeyLEDClose below repeats the same keys in the same order with every channel
        /// at 0.
        /// </summary>
        protected override string DefaultHotkeyLED()
        {
            return "" +
                "{\"keyboard\":{" +
                    "\"mode\":\"default\"," +
                    "\"keycolors\":[" +
                    "{\"key\":\"81\",\"action\":\"on\",\"r\":255,\"g\":0,\"b\":0}," +
                    "{\"key\":\"87\",\"action\":\"on\",\"r\":255,\"g\":0,\"b\":0}," +
                    "{\"key\":\"69\",\"action\":\"on\",\"r\":255,\"g\":0,\"b\":0}," +
                    "{\"key\":\"82\",\"action\":\"on\",\"r\":255,\"g\":0,\"b\":0}," +
                    "{\"key\":\"90\",\"action\":\"on\",\"r\":0,\"g\":236,\"b\":0}," +
                    "{\"key\":\"88\",\"action\":\"on\",\"r\":0,\"g\":236,\"b\":0}," +
                    "{\"key\":\"67\",\"action\":\"on\",\"r\":0,\"g\":236,\"b\":0}," +
                    "{\"key\":\"86\",\"action\":\"on\",\"r\":0,\"g\":236,\"b\":0}," +
                    "{\"key\":\"66\",\"action\":\"on\",\"r\":0,\"g\":236,\"b\":0}," +
                    "{\"key\":\"78\",\"action\":\"on\",\"r\":0,\"g\":236,\"b\":0}," +
                    "{\"key\":\"65\",\"action\":\"on\",\"r\":0,\"g\":114,\"b\":227}," +
                    "{\"key\":\"77\",\"action\":\"on\",\"r\":0,\"g\":114,\"b\":227}," +
                    "{\"key\":\"83\",\"action\":\"on\",\"r\":0,\"g\":114,\"b\":227}," +
                    "{\"key\":\"72\",\"action\":\"on\",\"r\":0,\"g\":114,\"b\":227}," +
                    "{\"key\":\"112\",\"action\":\"on\",\"r\":0,\"g\":114,\"b\":227}" +
                    "]}}";
        }

        protected override string DefaultHotkeyLEDClose()
        {
            return "" +
                "{\"keyboard\":{" +
                    "\"mode\":\"default\"," +
                    "\"keycolors\":[" +
                    "{\"key\":\"81\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"87\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"69\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"82\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"90\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"88\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"67\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"86\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"66\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"78\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"65\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"77\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"83\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"72\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}," +
                    "{\"key\":\"112\",\"action\":\"on\",\"r\":0,\"g\":0,\"b\":0}" +
                    "]}}";
        }
    }
}
