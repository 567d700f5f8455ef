/*
 * Fixed LED layout for one board with three areas. The constructor sets inherited identity fields
 * and combine flags, then appends the on-board, JRAINBOW1 and JRAINBOW2 areas in that order. The
 * on-board field is created with no entries. The header lists are generated with zero-based
 * indices and one-based names.
 */
using System.Collections.Generic;

namespace DeviceData.MB
{
    class NuvotonMCU_7C77 : LedDeviceData
    {
        /// <summary>
        /// Sets the length and count of JRAINBOW2. JRAINBOW1 uses a literal 200.
        /// </summary>
        int MaxPerLedNum = 240;

        // pch 6pcs 
        List<LedData> LedDataList_JONBOARD = new List<LedData>();


        public NuvotonMCU_7C77() : base()
        {
            type = "MB";

            DeviceName = "MEG Z490 ACE";
            LedAreaCount = 3;  // On-Board, JRainbow_1, JRainbow_2

            // Only the two JRAINBOW flags are true here, JRGB included among the false ones.
            CombineLedAreas.JPIPE1 = false;
            CombineLedAreas.JPIPE2 = false;
            CombineLedAreas.JRAINBOW1 = true;
            CombineLedAreas.JRAINBOW2 = true;
            CombineLedAreas.JCORSAIR = false;
            CombineLedAreas.JRGB = false;


            // The list handed over here is the field that was built with no entries.
            List_LedAreaData.Add(new LedAreaData("JONBOARD", 6, true, true, GetLedDataList_JONBOARD()));
            List_LedAreaData.Add(new LedAreaData("JRAINBOW1", 200, true, true, GetLedDataList_JRAINBOW1()));
            List_LedAreaData.Add(new LedAreaData("JRAINBOW2", MaxPerLedNum, true, true, GetLedDataList_JRAINBOW2()));
        }

        /// <summary>
        /// Returns the field instance itself.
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
            // Builds 240 entries via MaxPerLedNum, a new list per call.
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
