/*
 * Fixed LED layout for one board. The constructor sets inherited identity fields and combine
 * flags, then appends the on-board, JRAINBOW1 and JRAINBOW2 areas in that order. The header lists
 * are generated with zero-based indices and one-based names. Field initializers run before the
 * constructor body reads them.
 */
using System.Collections.Generic;

namespace DeviceData.MB
{
    /// <summary>
    /// Board with three areas in List_LedAreaData: on-board, JRAINBOW1 and JRAINBOW2.
    /// </summary>
    class NuvotonMCU_7C99 : LedDeviceData
    {
        /// <summary>
        /// Sets the length and count of JRAINBOW2. JRAINBOW1 uses a literal 200.
        /// </summary>
        int MaxPerLedNum = 240;

        /// <summary>
        /// Holds one entry at list position 0 whose Index is 6.
        /// </summary>
        List<LedData> LedDataList_JONBOARD = new List<LedData>()
        {
            new LedData(6, "JRGB1"),
        };


        public NuvotonMCU_7C99() : base()
        {
            type = "MB";

            DeviceName = "Z490M-S01";
            LedAreaCount = 3;  // On-Board, JRainbow_1, JRainbow_2

            // JRGB is the only combine flag set true on this board.
            CombineLedAreas.JPIPE1 = false;
            CombineLedAreas.JPIPE2 = false;
            CombineLedAreas.JRAINBOW1 = false;
            CombineLedAreas.JRAINBOW2 = false;
            CombineLedAreas.JCORSAIR = false;
            CombineLedAreas.JRGB = true;


            // The count passed is 7, while the list holds the single entry with Index 6.
            List_LedAreaData.Add(new LedAreaData("JONBOARD", 7, true, true, GetLedDataList_JONBOARD()));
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
            // Builds 200 entries. For example, i = 199 gives Index 199 and name JRAINBOW1_200.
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
            // Builds MaxPerLedNum (240) entries, a new list per call.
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
