/*
 * Holds per-key keyboard colours as a list of AllDevice.KeyAndRGB.
 */
using MysticLight_AllDevice.Device;
using System.Collections.Generic;

namespace NORMEDEX
{
    public class KeyboardLED
    {
        public List<AllDevice.KeyAndRGB> keycolors { get; set; }
    }

}
