/*
 * Fixed LED layout for one board. The constructor sets inherited identity fields and combine
 * flags, then appends four areas to List_LedAreaData in the order on-board, JRAINBOW1, JRAINBOW2,
 * JCORSAIR. The on-board list lists PCH entries before IOCOVER entries. The header lists are
 * produced by loops giving zero-based indices and one-based names. Field initializers have already
 * run when the constructor body calls the getters.
 */
using System.Collections.Generic;

namespace DeviceData.MB
{
    class NuvotonMCU_7C71 : LedDeviceData
    {
        /// <summary>
        /// Sets the length and count of the JRAINBOW2 and JCORSAIR areas. JRAINBOW1 uses a literal
        /// 200 instead.
        /// </summary>
        int MaxPerLedNum = 240;

        // pch 6pcs, io cover 6 pcs, jrgb 1pc
        List<LedData> LedDataList_JONBOARD = new List<LedData>()
        {
            new LedData(0, "PCH_1"),
            new LedData(1, "PCH_2"),
            new LedData(2, "PCH_3"),
            new LedData(3, "PCH_4"),
            new LedData(4, "PCH_5"),
            new LedData(5, "PCH_6"),
            new LedData(6, "IOCOVER_1"),
            new LedData(7, "IOCOVER_2"),
            new LedData(8, "IOCOVER_3"),
            new LedData(9, "IOCOVER_4"),
            new LedData(10, "IOCOVER_5"),
            new LedData(11, "IOCOVER_6"),
            new LedData(12, "JRGB1"),
        };


        public NuvotonMCU_7C71() : base()
        {
            type = "MB";

            DeviceName = "MEG Z490 ACE";
            LedAreaCount = 4;  // On-Board, JRainbow_1, JRainbow_2, Corsair

            CombineLedAreas.JPIPE1 = true;
            // Here JPIPE2 is false while JPIPE1 stays true.
            CombineLedAreas.JPIPE2 = false;
            CombineLedAreas.JRAINBOW1 = true;
            CombineLedAreas.JRAINBOW2 = true;
            CombineLedAreas.JCORSAIR = true;
            CombineLedAreas.JRGB = true;

            // The count 13 equals the on-board list: 6 PCH, 6 IOCOVER and 1 JRGB entries, with
            // indices 0 to 12.
            List_LedAreaData.Add(new LedAreaData("JONBOARD", 13, true, true, GetLedDataList_JONBOARD()));
            List_LedAreaData.Add(new LedAreaData("JRAINBOW1", 200, true, true, GetLedDataList_JRAINBOW1()));
            List_LedAreaData.Add(new LedAreaData("JRAINBOW2", MaxPerLedNum, true, true, GetLedDataList_JRAINBOW2()));
            List_LedAreaData.Add(new LedAreaData("JCORSAIR", MaxPerLedNum, true, true, GetLedDataList_JCORSAIR()));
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
            // Builds 200 entries, Index 0 to 199, named JRAINBOW1_1 to JRAINBOW1_200.
            for(int i = 0; i < 200; i++)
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
            // Builds MaxPerLedNum (240) entries, a fresh list on each call.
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
