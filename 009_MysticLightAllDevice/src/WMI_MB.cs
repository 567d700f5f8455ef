/*
 * Plain value type grouping five settable string properties, with no logic or validation.
 */
using System;
using System.Management;

namespace MysticLight_AllDevice {
    public struct WMI_MB {
        public string Manufacturer { get; set; }
        public string Product { get; set; }
        public string Version { get; set; }
        public string Chipest_Type { get; set; }
        public string Market { get; set; }
    }
}
