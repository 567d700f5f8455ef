using System.Collections.Generic;

namespace API_PhilipsHue
{
    /// <summary>
    /// A bridge: its address, the user it gave, and its lights. lights_index holds, for each of
    /// its lights, the light's place in the one list of all paired bridges' lights that the
    /// effects' index counts from (index = place + 1).
    /// </summary>
    public class HueInfo
    {
        public bool available { get; set; }
        public bool connection { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public string ipaddress_v4 { get; set; }
        public string port { get; set; } = "80";
        public string username { get; set; }
        public int num_lights { get; set; }
        public List<string> lights_id { get; set; } = new List<string>();
        public List<int> lights_index { get; set; } = new List<int>();
        /// <summary>
        /// 0 for a light on the left of the screen, 1 for one on the right.
        /// </summary>
        public List<int> lights_side { get; set; } = new List<int>();
    }
}
