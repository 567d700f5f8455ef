/*
 * Data holders nesting profiles, each with a button list, name and report rate; nothing is
 * initialized, so lists stay null until assigned.
 */
using System.Collections.Generic;

namespace NORMEDEX {
    public class PXILib_Profiles {
        /// <summary>
        /// Null after the empty constructor runs.
        /// </summary>
        public List<Profile> Profiles { set; get; }

        // constructor
        public PXILib_Profiles() {
        }
    }

    public class Profile {
        public List<FunctionButtons> Buttons { set; get; }
        public string ProfileName { set; get; }
        public List<int> ProfileNameRaw { set; get; }
        public int ReportRate { set; get; }
    }

    public class FunctionButtons {
        public int Field { set; get; }
        public int Group { set; get; }
        public string Name { set; get; }
    }
}
