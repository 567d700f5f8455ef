/*
 * Fixed LED layout for one board. The constructor sets inherited identity fields and combine
 * flags, then appends four LedAreaData entries, each with a name, a count, two true flags and a
 * LedData list. The on-board entries come from a hand-written field. The header lists are
 * generated in loops, each LED getting a zero-based Index and a one-based numeric suffix in its
 * name. Because field initializers run before the constructor body, MaxPerLedNum and the on-board
 * list are ready when the getters run.
 */
using System.Collections.Generic;

namespace DeviceData.MB
{
    class NuvotonMCU_7C70 : LedDeviceData
    {
        /// <summary>
        /// Sets both the length of the generated JRAINBOW2 and JCORSAIR lists and the count passed
        /// for them. JRAINBOW1 is fixed at a literal 200.
        /// </summary>
        int MaxPerLedNum = 240;

        // io cover 14pcs, pch 12pcs, jrgb 1pc
        List<LedData> LedDataList_JONBOARD = new List<LedData>()
        {
            new LedData(0, "IOCOVER_1"),
            new LedData(1, "IOCOVER_2"),
            new LedData(2, "IOCOVER_3"),
            new LedData(3, "IOCOVER_4"),
            new LedData(4, "IOCOVER_5"),
            new LedData(5, "IOCOVER_6"),
            new LedData(6, "IOCOVER_7"),
            new LedData(7, "IOCOVER_8"),
            new LedData(8, "IOCOVER_9"),
            new LedData(9, "IOCOVER_10"),
            new LedData(10, "IOCOVER_11"),
            new LedData(11, "IOCOVER_12"),
            new LedData(12, "IOCOVER_13"),
            new LedData(13, "IOCOVER_14"),
            new LedData(14, "PCH_1"),
            new LedData(15, "PCH_2"),
            new LedData(16, "PCH_3"),
            new LedData(17, "PCH_4"),
            new LedData(18, "PCH_5"),
            new LedData(19, "PCH_6"),
            new LedData(20, "PCH_7"),
            new LedData(21, "PCH_8"),
            new LedData(22, "PCH_9"),
            new LedData(23, "PCH_10"),
            new LedData(24, "PCH_11"),
            new LedData(25, "PCH_12"),
            new LedData(26, "JRGB1"),
        };


        public NuvotonMCU_7C70() : base()
        {
            type = "MB";

            DeviceName = "MEG Z490 GODLIKE";
            LedAreaCount = 4;  // On-Board, JRainbow_1, JRainbow_2, Corsair

            CombineLedAreas.JPIPE1 = true;
            CombineLedAreas.JPIPE2 = true;
            CombineLedAreas.JRAINBOW1 = true;
            CombineLedAreas.JRAINBOW2 = true;
            CombineLedAreas.JCORSAIR = true;
            CombineLedAreas.JRGB = true;

            // The count 27 equals the on-board list: 14 IOCOVER, 12 PCH and 1 JRGB entries, with
            // indices 0 to 26.
            List_LedAreaData.Add(new LedAreaData("JONBOARD", 27, true, true, GetLedDataList_JONBOARD()));
            List_LedAreaData.Add(new LedAreaData("JRAINBOW1", 200, true, true, GetLedDataList_JRAINBOW1()));
            // JCORSAIR is appended before JRAINBOW2 here, so it sits at position 2 of
            // List_LedAreaData and JRAINBOW2 at position 3. Any code reading areas by position
            // sees that order.
            List_LedAreaData.Add(new LedAreaData("JCORSAIR", MaxPerLedNum, true, true, GetLedDataList_JCORSAIR()));
            List_LedAreaData.Add(new LedAreaData("JRAINBOW2", MaxPerLedNum, true, true, GetLedDataList_JRAINBOW2()));
        }

        /// <summary>
        /// Hands out the field reference itself, so the area and this class share one list.
        /// </summary>
        List<LedData> GetLedDataList_JONBOARD()
        {
            return LedDataList_JONBOARD;
        }

        List<LedData> GetLedDataList_JRAINBOW1()
        {
            List<LedData> r = new List<LedData>();
            // Builds 200 entries, Index i paired with name JRAINBOW1_(i+1). For example, i = 0
            // gives JRAINBOW1_1.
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
            // Runs 240 times through MaxPerLedNum. A new list is created on every call.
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
