/*
 * Fixed LED layout for one board with three areas. The constructor sets inherited identity fields
 * and combine flags, then appends the on-board, JRAINBOW1 and JRAINBOW2 areas in that order. The
 * on-board entries are a hand-written field. The header lists are generated by loops with
 * zero-based indices and one-based names. Field initializers run first, so MaxPerLedNum is 240
 * when the getters run.
 */
using System.Collections.Generic;

namespace DeviceData.MB
{
    class NuvotonMCU_7C80 : LedDeviceData
    {
        /// <summary>
        /// Sets the length and count of JRAINBOW2. JRAINBOW1 is a literal 200.
        /// </summary>
        int MaxPerLedNum = 240;

        // pch 6pcs, jrgb 2pcs
        List<LedData> LedDataList_JONBOARD = new List<LedData>()
        {
            new LedData(0, "PCH_1"),
            new LedData(1, "PCH_2"),
            new LedData(2, "PCH_3"),
            new LedData(3, "PCH_4"),
            new LedData(4, "PCH_5"),
            new LedData(5, "PCH_6"),
            new LedData(6, "JRGB1"),
            new LedData(7, "JRGB2"),
        };


        public NuvotonMCU_7C80() : base()
        {
            type = "MB";

            DeviceName = "MAG Z490 TOMAHAWK";
            LedAreaCount = 3;  // On-Board, JRainbow_1, JRainbow_2

            // Only JRAINBOW1, JRAINBOW2 and JRGB are true here.
            CombineLedAreas.JPIPE1 = false;
            CombineLedAreas.JPIPE2 = false;
            CombineLedAreas.JRAINBOW1 = true;
            CombineLedAreas.JRAINBOW2 = true;
            CombineLedAreas.JCORSAIR = false;
            CombineLedAreas.JRGB = true;


            // The count 8 equals the on-board list, indices 0 to 7: six PCH entries followed by
            // JRGB1 and JRGB2.
            List_LedAreaData.Add(new LedAreaData("JONBOARD", 8, true, true, GetLedDataList_JONBOARD()));
            List_LedAreaData.Add(new LedAreaData("JRAINBOW1", 200, true, true, GetLedDataList_JRAINBOW1()));
            List_LedAreaData.Add(new LedAreaData("JRAINBOW2", MaxPerLedNum, true, true, GetLedDataList_JRAINBOW2()));
        }

        /// <summary>
        /// Returns the field itself, not a copy.
        /// </summary>
        List<LedData> GetLedDataList_JONBOARD()
        {
            return LedDataList_JONBOARD;
        }

        List<LedData> GetLedDataList_JRAINBOW1()
        {
            List<LedData> r = new List<LedData>();
            // Builds 200 entries. For example, i = 0 gives Index 0 and name JRAINBOW1_1.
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
            // Builds 240 entries through MaxPerLedNum, a new list on each call.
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
