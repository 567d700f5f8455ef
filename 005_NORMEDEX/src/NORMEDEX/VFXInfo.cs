using System.Collections.Generic;

namespace NORMEDEX
{
    public class VFXInfo
    {
        public uint type { get; set; }
        
        public uint vfx_id { get; set; }
        
        public string vfx_description { get; set; }

        /// <summary>
        /// profile 燈光百分比
        /// </summary>
        public int percentage { get; set; }

        /// <summary>
        /// 初始 profile
        /// </summary>
        public int current_profile { get; set; }

        /// <summary>
        /// 可單獨控制燈光的 profile 編號
        /// </summary>
        public int defatult_profile { get; set; }

        /// <summary>
        /// Colour frames for the profiles, one inner list per frame.
        /// </summary>
        public List<List<RGBColor>> colors { get; set; }
        public List<List<RGBColor>> colors_ambilight { get; set; }
        public List<int> profiles { get; set; }
    }

    public class RGBColor
    {
        public byte r { get; set; }
        public byte g { get; set; }
        public byte b { get; set; }
        /// <summary>
        /// Implicit conversions copy r, g and b into the device library colour types.
        /// </summary>
        public static implicit operator API_PhilipsHue.RGBColor(RGBColor v)
        {
            return new API_PhilipsHue.RGBColor(v.r, v.g, v.b);
        }

        public static implicit operator API_Nanoleaf.RGBColor(RGBColor v)
        {
            return new API_Nanoleaf.RGBColor(v.r, v.g, v.b);
        }
    }
}
