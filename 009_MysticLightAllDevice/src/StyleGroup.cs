/*
 * Holds a named set of device numbers that share one style, together with an RGB colour and two
 * private parameters. AddDevice and RemoveDevice keep the list free of duplicates. Their return
 * value reports whether the list changed.
 */
using System;
using System.Collections.Generic;

namespace MysticLight_AllDevice
{
    class StyleGroup
    {
        public string GroupName = "";
        public List<int> DeviceNumbers = new List<int>();

        public int CurrentStyle = 0;
        public byte R = 0, G = 0, B = 0;

        private int Param1 = 0;
        private int Param2 = 0;


        public StyleGroup() { }
        public StyleGroup(List<int> _DeviceNumbers, 
            string _GroupName = "",
            int _CurrentStyle = 0, byte _R = 0, byte _G = 0, byte _B = 0,
            int _Param1 = 0, int _Param2 = 0)
        {
            GroupName = _GroupName;
            CurrentStyle = _CurrentStyle;
            // The caller's list reference is stored, not copied, so later changes through either
            // reference are shared.
            DeviceNumbers = _DeviceNumbers;

            R = _R; 
            G = _G;
            B = _B;

            Param1 = _Param1; 
            Param2 = _Param2; 
        }

        public bool AddDevice(int DeviceNumber)
        {
            if (DeviceNumbers.IndexOf(DeviceNumber) >= 0)
                return false;

            DeviceNumbers.Add(DeviceNumber);
            return true;
        }
        public bool RemoveDevice(int DeviceNumber)
        {
            if (DeviceNumbers.IndexOf(DeviceNumber) < 0)
                return false;

            // List.Remove drops only the first match. The duplicate check in AddDevice keeps it
            // the only one.
            DeviceNumbers.Remove(DeviceNumber);
            return true;
        }

    }
}
