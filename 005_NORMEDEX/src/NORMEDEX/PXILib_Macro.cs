/*
 * Data holders that nest a macro list into macros, each holding a step list; all members are plain
 * auto-properties with no defaults, so every list and the MacroFunctions reference stay null until
 * assigned.
 */
using System.Collections.Generic;

namespace NORMEDEX {
    public class PXILib_Macro {
        /// <summary>
        /// Null after construction, since the empty constructor allocates nothing.
        /// </summary>
        public List<Macro> Macros { set; get; }

        // constructor
        public PXILib_Macro() {
        }
    }

    public class Macro {
        public bool IsStopWhenRelease { set; get; }
        public MacroFunctions MacroFunctions { set; get; }
        public string MacroName { set; get; }
        public List<int> MacroNameRaw { set; get; }
    }

    public class MacroFunctions {
        /// <summary>
        /// The only lower-case property name among these classes.
        /// </summary>
        public List<MacroStep> steps { set; get; }
    }

    public class MacroStep {
        public int ButtonStatus { set; get; }
        public int ConsumerID { set; get; }
        public int DelayTime { set; get; }
        public List<int> KeyCodes { set; get; }
        public int Modifier { set; get; }
        public int RepeatCount { set; get; }
        public int RepeatFlag { set; get; }
        public int Report_ID { set; get; }
        public int Wheel { set; get; }
        public int X_axis { set; get; }
        public int Y_axis { set; get; }
    }
}
