/*
 * Fixed LED layout for one board with two areas. The constructor sets inherited identity fields
 * and combine flags, then appends the on-board area and the generated JRAINBOW1 list. Each
 * generated LED gets a zero-based Index and a one-based name.
 */
using System.Collections.Generic;

namespace DeviceData.MB
{
    class NuvotonMCU_7C98 : LedDeviceData
    {
        int MaxPerLedNum = 240;

        /// <summary>
        /// Holds one entry at list position 0 whose Index is 6.
        /// </summary>
        List<LedData> LedDataList_JONBOARD = new List<LedData>()
        {
            new LedData(6, "JRGB1"),
        };


        public NuvotonMCU_7C98() : base()
        {
            type = "MB";

            DeviceName = "Z490-S01";
            // Matches the two Add calls below.
            LedAreaCount = 2;  // On-Board, JRainbow_1 

            CombineLedAreas.JPIPE1 = false;
            CombineLedAreas.JPIPE2 = false;
            CombineLedAreas.JRAINBOW1 = true;
            CombineLedAreas.JRAINBOW2 = false;
            CombineLedAreas.JCORSAIR = false;
            CombineLedAreas.JRGB = true;


            // The count passed is 7, while the list holds the single entry with Index 6.
            List_LedAreaData.Add(new LedAreaData("JONBOARD", 7, true, true, GetLedDataList_JONBOARD()));
            List_LedAreaData.Add(new LedAreaData("JRAINBOW1", 200, true, true, GetLedDataList_JRAINBOW1()));
        }

        /// <summary>
        /// Returns the field instance, not a copy.
        /// </summary>
        List<LedData> GetLedDataList_JONBOARD()
        {
            return LedDataList_JONBOARD;
        }

        List<LedData> GetLedDataList_JRAINBOW1()
        {
            List<LedData> r = new List<LedData>();
            // Builds 200 entries, Index 0 to 199 named JRAINBOW1_1 to JRAINBOW1_200.
            for (int i = 0; i < 200; i++)
            {
                LedData ld = new LedData();
                ld.Index = i;
                ld.LedName = "JRAINBOW1_" + (i + 1).ToString();
                r.Add(ld);
            }
            return r;
        }

        List<LedData> GetLedDataList_JRAINBOW2()
        {
            List<LedData> r = new List<LedData>();
            for (int i = 0; i < MaxPerLedNum; i++)
            {
                LedData ld = new LedData();
                ld.Index = i;
                ld.LedName = "JRAINBOW2_" + (i + 1).ToString();
                r.Add(ld);
            }
            return r;
        }

        List<LedData> GetLedDataList_JCORSAIR()
        {
            List<LedData> r = new List<LedData>();
            for (int i = 0; i < MaxPerLedNum; i++)
            {
                LedData ld = new LedData();
                ld.Index = i;
                ld.LedName = "JCORSAIR_" + (i + 1).ToString();
                r.Add(ld);
            }
            return r;
        }
    }
}
