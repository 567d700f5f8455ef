/*
 * Describes one board's LED layout as fixed data. The constructor sets inherited identity fields
 * and combine flags, then appends four LedAreaData entries to List_LedAreaData. Each entry gets a
 * name, an LED count, two true flags and a list of LedData. The on-board list is a fixed field,
 * while the three header lists are built by loops that give each LED a zero-based Index and a
 * one-based name. Field initializers run before the constructor body, so MaxPerLedNum and the
 * on-board list already hold their values when the getters are called.
 */
using System.Collections.Generic;

namespace DeviceData.MB
{
    /// <summary>
    /// The constructor is its only public member; everything else it provides is written into
    /// inherited fields.
    /// </summary>
    class NuvotonMCU_7C34 : LedDeviceData
    {
        /// <summary>
        /// Sets the length of the JRAINBOW2 and JCORSAIR lists and the count passed for those
        /// areas. JRAINBOW1 uses a literal 200, so changing this value leaves that area alone.
        /// </summary>
        int MaxPerLedNum = 240;

        // io cover 13pcs, pch 8pcs, jrgb 1pc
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
            new LedData(13, "PCH_1"),
            new LedData(14, "PCH_2"),
            new LedData(15, "PCH_3"),
            new LedData(16, "PCH_4"),
            new LedData(17, "PCH_5"),
            new LedData(18, "PCH_6"),
            new LedData(19, "PCH_7"),
            new LedData(20, "PCH_8"),
            new LedData(21, "JRGB1"),
        };


        public NuvotonMCU_7C34() : base()
        {
            type = "MB";

            DeviceName = "MEG X570 GODLIKE";
            LedAreaCount = 4;  // On-Board, JRainbow_1, JRainbow_2, Corsair

            CombineLedAreas.JPIPE1 = true;
            CombineLedAreas.JPIPE2 = true;
            CombineLedAreas.JRAINBOW1 = true;
            CombineLedAreas.JRAINBOW2 = true;
            CombineLedAreas.JCORSAIR = true;
            CombineLedAreas.JRGB = true;

            // Areas are appended in call order, so JONBOARD is position 0 and JCORSAIR position 3.
            // The count 22 equals the on-board list: 13 + 8 + 1 entries, indices 0 to 21.
            List_LedAreaData.Add(new LedAreaData("JONBOARD", 22, true, true, GetLedDataList_JONBOARD()));
            List_LedAreaData.Add(new LedAreaData("JRAINBOW1", 200, true, true, GetLedDataList_JRAINBOW1()));
            List_LedAreaData.Add(new LedAreaData("JRAINBOW2", MaxPerLedNum, true, true, GetLedDataList_JRAINBOW2()));
            List_LedAreaData.Add(new LedAreaData("JCORSAIR", MaxPerLedNum, true, true, GetLedDataList_JCORSAIR()));
        }

        /// <summary>
        /// Returns the field itself, not a copy, so the area and this class hold one shared list
        /// instance.
        /// </summary>
        List<LedData> GetLedDataList_JONBOARD()
        {
            return LedDataList_JONBOARD;
        }

        List<LedData> GetLedDataList_JRAINBOW1()
        {
            List<LedData> r = new List<LedData>();
            // Builds 200 entries. For example, i = 0 gives Index 0 and name JRAINBOW1_1, and i =
            // 199 gives Index 199 and name JRAINBOW1_200.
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
            // Runs MaxPerLedNum times, giving 240 entries with indices 0 to 239. A new list is
            // built on every call, so areas never share these entries.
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
