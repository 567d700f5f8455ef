using System;
using System.Collections.Generic;

namespace NORMEDEX
{
    /// <summary>
    /// The JSON shape exchanged with the local control endpoint; property names must match its keys
    /// exactly.
    /// </summary>
    public class CommandSDK
    {
        public int ibrightness { get; set; } //SDK optinos
        public string smode_select { get; set; } //SDK optinos
        public List<int> imode_size { get; set; }//SDK options，Matrix range
        public int imode_music { get; set; }//SDK options，music mode speed
        public int isstart_discover { get; set; } //light discover switch

        public int ihue_select { get; set; } //Selected Hue Type
        public int ihue_remove { get; set; }  //hue index id remove
        public int inanoleaf_select { get; set; } //Selected Nanoleaf Type
        public int inanoleaf_remove { get; set; }  //nanoleaf index id remove

        public bool isstart_philips_connect { get; set; } //Hue connect switch
        public bool isstart_nanoleaf_connect { get; set; } //Nanoleaf connect switch

        /// <summary>
        /// Pairing progress codes posted during pairing: 0 paired, 3 waiting for the link button, 4
        /// timed out, 5 device unavailable.
        /// </summary>
        public int iphilips_connect_message { get; set; } //Hue conencting sign
        public int inanoleaf_connect_message { get; set; } //Nanoleaf conencting sign
        
        public Dictionary<string, int> dicphilips_select_side { get; set; }  //Hue left and right sign
        /// <summary>
        /// Counts from 1 for the light being flashed; 0 means no light is selected.
        /// </summary>
        public int iphilips_select_index { get; set; } //Selected Hue index
        public int inanoleaf_rotation { get; set; } //Selected Nanolead rotation
    }

    public class LightKeeperOption
    {
        public bool vfx_on { get; set; }

        public bool keyboard_mouse_input { get; set; }

        public int ibrightness { get; set; }
    }
}
