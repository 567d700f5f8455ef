/*
 * Describes the LED layout of one device of type MB. The constructor sets its type, name and area
 * count, marks which connector groups are combined, then registers three LED areas, each with an
 * LED list from a helper. The JONBOARD list is one shared field, while each JRAINBOW list is
 * rebuilt per call with one entry per LED.
 */
using System.Collections.Generic;

namespace DeviceData.MB
{
    class NuvotonMCU_7D10 : LedDeviceData
    {
        /// <summary>
        /// Sizes both the JRAINBOW2 area and the JRAINBOW2 and JCORSAIR lists, keeping the declared
        /// count and entry count equal.
        /// </summary>
        private int MaxPerLedNum = 240;

        private List<LedData> LedDataList_JONBOARD = new List<LedData>()
        {
            new LedData(0, "JRGB1")
        };

        public NuvotonMCU_7D10()
        {
            type = "MB";
            DeviceName = "Z590-A PRO";
            LedAreaCount = 3;

            CombineLedAreas.JPIPE1 = false;
            CombineLedAreas.JPIPE2 = false;
            CombineLedAreas.JRAINBOW1 = true;
            CombineLedAreas.JRAINBOW2 = true;
            CombineLedAreas.JCORSAIR = false;
            CombineLedAreas.JRGB = true;


            List_LedAreaData.Add(new LedAreaData("JONBOARD", 7, true, true, GetLedDataList_JONBOARD()));
            // For each JRAINBOW area, the second argument equals the number of entries its helper
            // builds: 200 here, 240 below.
            List_LedAreaData.Add(new LedAreaData("JRAINBOW1", 200, true, true, GetLedDataList_JRAINBOW1()));
            List_LedAreaData.Add(new LedAreaData("JRAINBOW2", MaxPerLedNum, true, true, GetLedDataList_JRAINBOW2()));
        }

        private List<LedData> GetLedDataList_JONBOARD()
        {
            // Returns the same list instance on every call.
            return LedDataList_JONBOARD;
        }

        private List<LedData> GetLedDataList_JRAINBOW1()
        {
            List<LedData> LedData_Temp = new List<LedData>();
            // Index is zero-based but the name suffix is i + 1, so entries run from Index 0
            // "JRAINBOW1_1" to Index 199 "JRAINBOW1_200".
            for (int i = 0; i < 200; i++)
            {
                LedData led_Temp = new LedData();
                led_Temp.Index = i;
                led_Temp.LedName = "JRAINBOW1_" + (i + 1).ToString();
                LedData_Temp.Add(led_Temp);
            }
            return LedData_Temp;
        }

        private List<LedData> GetLedDataList_JRAINBOW2()
        {
            List<LedData> LedData_Temp = new List<LedData>();
            for (int i = 0; i < MaxPerLedNum; i++)
            {
                LedData led_Temp = new LedData();
                led_Temp.Index = i;
                led_Temp.LedName = "JRAINBOW2_" + (i + 1).ToString();
                LedData_Temp.Add(led_Temp);
            }
            return LedData_Temp;
        }

        private List<LedData> GetLedDataList_JCORSAIR()
        {
            List<LedData> LedData_Temp = new List<LedData>();
            // Builds entries "JCORSAIR_1" through "JCORSAIR_240" with the same naming scheme.
            for (int i = 0; i < MaxPerLedNum; i++)
            {
                LedData led_Temp = new LedData();
                led_Temp.Index = i;
                led_Temp.LedName = "JCORSAIR_" + (i + 1).ToString();
                LedData_Temp.Add(led_Temp);
            }
            return LedData_Temp;
        }
    }
}
