/*
 * Fixed LED layout for one board. The constructor fills inherited fields, sets combine flags, then
 * appends four areas in the order on-board, JRAINBOW1, JRAINBOW2, JCORSAIR. The on-board entries
 * are written out by hand. The header lists come from loops that pair a zero-based Index with a
 * one-based name suffix. Field initializers run first, so the getters see MaxPerLedNum as 240.
 */
using System.Collections.Generic;

namespace DeviceData.MB
{
    class NuvotonMCU_7C73 : LedDeviceData
    {
        /// <summary>
        /// Sets the generated length and passed count for JRAINBOW2 and JCORSAIR. JRAINBOW1 is a
        /// literal 200.
        /// </summary>
        int MaxPerLedNum = 240;

        // pch 6pcs, io cover 4 pcs, jrgb 1pc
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
            new LedData(10, "JRGB1"),
        };


        public NuvotonMCU_7C73() : base()
        {
            type = "MB";

            DeviceName = "MPG Z490 GAMING CARBON";
            LedAreaCount = 4;  // On-Board, JRainbow_1, JRainbow_2, Corsair

            CombineLedAreas.JPIPE1 = true;
            // JPIPE2 is off on this board while JPIPE1 is on.
            CombineLedAreas.JPIPE2 = false;
            CombineLedAreas.JRAINBOW1 = true;
            CombineLedAreas.JRAINBOW2 = true;
            CombineLedAreas.JCORSAIR = true;
            CombineLedAreas.JRGB = true;

            // The count 11 equals the on-board list: 6 PCH, 4 IOCOVER and 1 JRGB entries, with
            // indices 0 to 10.
            List_LedAreaData.Add(new LedAreaData("JONBOARD", 11, true, true, GetLedDataList_JONBOARD()));
            List_LedAreaData.Add(new LedAreaData("JRAINBOW1", 200, true, true, GetLedDataList_JRAINBOW1()));
            List_LedAreaData.Add(new LedAreaData("JRAINBOW2", MaxPerLedNum, true, true, GetLedDataList_JRAINBOW2()));
            List_LedAreaData.Add(new LedAreaData("JCORSAIR", MaxPerLedNum, true, true, GetLedDataList_JCORSAIR()));
        }

        /// <summary>
        /// Returns the shared field instance rather than a copy.
        /// </summary>
        List<LedData> GetLedDataList_JONBOARD()
        {
            return LedDataList_JONBOARD;
        }

        List<LedData> GetLedDataList_JRAINBOW1()
        {
            List<LedData> r = new List<LedData>();
            // Produces 200 entries, for example i = 5 giving Index 5 and name JRAINBOW1_6.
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
            // Produces 240 entries via MaxPerLedNum. A new list is built per call.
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
