/*
 * Plain data classes that describe an LED-capable device to the rest of the program. A device
 * record holds its type, its name, an area count, a set of header flags and a list of LED areas,
 * and each area holds its own list of indexed, named LEDs. Board-specific subclasses fill these
 * fields in their constructors.
 */
using MsiHid;
using System;
using System.Collections.Generic;

namespace DeviceData
{
    internal class LedDeviceData
    {
        internal string type = "";
        internal string DeviceName = "";
        internal int LedAreaCount = 0;
        /// <summary>
        /// Every flag starts true, so a subclass has to set false each header its board lacks.
        /// </summary>
        internal SupportLedAreas CombineLedAreas = new SupportLedAreas();
        internal List<LedAreaData> List_LedAreaData = new List<LedAreaData>();
    }

    internal class LedAreaData
    {
        internal string LedAreaName = "";
        internal int LedCount = 0;
        internal bool IsProgrammable = false;
        internal bool IsAutonomousControllable = false;
        internal List<LedData> List_LedData = new List<LedData>();
        internal LedAreaData(string _LedAreaName, int _LedCount, bool _IsProgrammable, bool _IsAutonomousControllable, List<LedData> _List_LedData)
        {
            LedAreaName = _LedAreaName;
            LedCount = _LedCount;
            IsProgrammable = _IsProgrammable;
            IsAutonomousControllable = _IsAutonomousControllable;
            // The list is stored by reference, so a change made to it through either holder is
            // seen by both.
            List_LedData = _List_LedData;
        }
    }
    internal class LedData
    {
        internal int Index = 0;
        internal string LedName = "";
        /// <summary>
        /// Left empty for callers that set Index and LedName field by field, as the board classes'
        /// generated lists do.
        /// </summary>
        internal LedData()
        {

        }
        internal LedData(int _Index, string _LedName)
        {
            Index = _Index;
            LedName = _LedName;
        }
    }

    internal class SupportLedAreas
    {
        internal bool JPIPE1 = true;
        internal bool JPIPE2 = true;
        internal bool JRAINBOW1 = true;
        internal bool JRAINBOW2 = true;
        internal bool JCORSAIR = true;
        internal bool JRGB = true;
    }

    internal class RGB
    {
        private byte r = 0;
        private byte g = 0;
        private byte b = 0;
    }
}
