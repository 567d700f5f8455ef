/*
 * Shapes the event-list reply for deserialization: a map keyed by server event name, each entry
 * carrying flags for the request types the event accepts. GetExistEvent reads only those flags.
 */
using System.Collections.Generic;

namespace BrideTia
{
    public class LightObj
    {
        public string names { get; set; }
        public int event_count { get; set; }
        public Dictionary<string, LightEvent> events { get; set; } 
    }

    public class LightEvent
    {
        public string name { get; set; }
        public string description { get; set; }
        public string eventname { get; set; }
        public LightEventType eventtype { get; set; }
    }

    public class LightEventType
    {
        public bool synchronize { get; set; }
        public bool startstop { get; set; }
        public bool trigger { get; set; }
        public bool device { get; set; }
    }
}
