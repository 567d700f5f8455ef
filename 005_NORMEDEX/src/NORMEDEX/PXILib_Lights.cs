/*
 * Plain data holders for light settings, each exposed as a settable auto-property with no default
 * values.
 */
using System.Collections.Generic;

namespace NORMEDEX {
    public class PXILib_Lights {
        /// <summary>
        /// The empty constructor leaves this null until a caller assigns it.
        /// </summary>
        public List<Light> Lights { set; get; }

        // constructor
        public PXILib_Lights() {
        }
    }

    public class Light {
        public string LightName { set; get; }
        public List<int> LightNameRaw { set; get; }

        public int DPIDefault { set; get; }
        public int DPISegment { set; get; }
        public List<int> DPILevels { set; get; }
        public List<int> DPIColors { set; get; }

        public int BreathingMode { set; get; }
    }

}
