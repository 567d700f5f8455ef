/*
 * Defines the data for a light application profile. A LightObjEx holds the application identity, a
 * LightKeeperOption and a dictionary of LightEventEx keyed by string. Each event pairs
 * LightEventType flags with a duration and its VFXInfo effect data.
 */
using System.Collections.Generic;

namespace NORMEDEX
{
    public class LightObjEx
    {
        public string application_name { get; set; }
        public string application_description { get; set; }
        public string application_token { get; set; }
        public int application_id { get; set; }

        public LightKeeperOption option { get; set; }

        public string names { get; set; }

        /// <summary>
        /// event_count is set independently, and nothing here keeps it equal to events.Count.
        /// </summary>
        public int event_count { get; set; }

        public Dictionary<string, LightEventEx> events { get; set; }

        /// <summary>
        /// for construct
        /// </summary>
        public LightObjEx()
        {
            
        }
    }

    public class LightEventEx
    {
        public string name { get; set; }
        public string description { get; set; }
        public string eventname { get; set; }
        public LightEventType eventtype { get; set; }
        public int duration { get; set; }
        public VFXInfo vfx_infos { get; set; }

        public LightEventEx()
        {

        }
    }


    public class LightEventType
    {
        public bool synchronize { get; set; }
        public bool startstop { get; set; }
        public bool trigger { get; set; }
        public bool device { get; set; }
    }
}
