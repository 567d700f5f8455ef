/*
 * Holds four static lookup tables keyed by the same nine string IDs. One maps each ID to a GUID
 * string, one holds a capture flag per ID, and two list the event or info key names that mark a
 * match starting and stopping for each ID. The key-name tables store null for every value, so only
 * their keys carry data. An ID added to one table must be added to the others for lookups by that
 * ID to succeed in all four.
 */
using System.Collections.Generic;

namespace BrideTia
{
    public class OverwolfDefine
    {
        public static readonly Dictionary<string, string> gameDisplayName = new Dictionary<string, string>()
        {
            { "21216", "95324862-6f3f-47ab-a988-a97cae784162"},
            { "21566", "95324862-6f3f-47ab-a988-a97cae784163"} ,
            { "5426", "95324862-6f3f-47ab-a988-a97cae784164"} ,
            { "21640", "95324862-6f3f-47ab-a988-a97cae784166"} ,
            { "10906", "95324862-6f3f-47ab-a988-a97cae784167"} ,
            { "10844", "95324862-6f3f-47ab-a988-a97cae784169"} ,
            { "10624", "95324862-6f3f-47ab-a988-a97cae78416a"} ,
            { "10826", "95324862-6f3f-47ab-a988-a97cae78416b"} ,
            { "7314", "95324862-6f3f-47ab-a988-a97cae78416c"} ,
        };

        /// <summary>
        /// This field is not readonly, so both the field and its entries can be changed at runtime.
        /// Every entry starts as false.
        /// </summary>
        public static Dictionary<string, bool> gameCaptureEnable = new Dictionary<string, bool>()
        {
            { "21216", false},
            { "21566", false} ,
            { "5426", false} ,
            { "21640", false} ,
            { "10906", false} ,
            { "10844", false} ,
            { "10624", false} ,
            { "10826", false} ,
            { "7314", false} ,
        };

        /// <summary>
        /// Each name has a prefix such as events., match_info. or game_info. before the key. ID
        /// 21566 lists two names, and every other ID lists one.
        /// </summary>
        public static readonly Dictionary<string, Dictionary<string, object>> matchStart =
            new Dictionary<string, Dictionary<string, object>>()
        {
            { "21216",new Dictionary<string, object>() { { "events.matchstart", null} } },
            { "21566",new Dictionary<string, object>() { { "events.match_start", null }, { "match_info.roster_0", null } }},
            { "5426",new Dictionary<string, object>() { { "game_info.matchstarted", null}}},
            { "21640",new Dictionary<string, object>() { { "events.match_start", null}} },
            { "10906",new Dictionary<string, object>() { { "events.matchstart", null}} },
            { "10844",new Dictionary<string, object>() { { "events.match_start", null}} },
            { "10624",new Dictionary<string, object>() { { "events.match_start", null}} },
            { "10826",new Dictionary<string, object>() { { "match_info.match_id", null}} },
            { "7314",new Dictionary<string, object>() { { "match_info.game_mode", null}} },
        };
        /// <summary>
        /// Uses the same keys as matchStart. ID 21566 again lists two names, and 5426 lists only
        /// the name no.
        /// </summary>
        public static readonly Dictionary<string, Dictionary<string, object>> matchStop =
            new Dictionary<string, Dictionary<string, object>>()
        {
            { "21216",new Dictionary<string, object>() { { "events.matchend", null} } },
            { "21566",new Dictionary<string, object>() { { "events.match_end", null}, { "match_info.victory", null}} },
            { "5426",new Dictionary<string, object>() { { "no", null}}},
            { "21640",new Dictionary<string, object>() { { "events.match_end", null}} },
            { "10906",new Dictionary<string, object>() { { "events.matchend", null}} },
            { "10844",new Dictionary<string, object>() { { "events.match_end", null}} },
            { "10624",new Dictionary<string, object>() { { "events.match_end", null }} },
            { "10826",new Dictionary<string, object>() { { "events.matchOutcome", null }} },
            { "7314",new Dictionary<string, object>() { { "events.match_ended", null }} },
        };
    }
}
