/*
 * Describes one board's LED layout through the LedDeviceData base. The constructor sets the
 * inherited identity fields and six CombineLedAreas flags, then appends four LedAreaData entries
 * to List_LedAreaData. Each entry pairs a header name and LED count with a list of LedData from a
 * private getter. The JONBOARD list is a fixed table, and the other lists come from numbering
 * loops. Field initializers run before the constructor body, so MaxPerLedNum and the JONBOARD
 * table are already set when the getters are called.
 */
using System.Collections.Generic;

namespace DeviceData.MB
{
    /// <summary>
    /// MEG Z390 GODLIKE(MS-7B10)
    /// </summary>
    internal class NuvotonMCU_7B10: LedDeviceData
    {
        /// <summary>
        /// LED count for the JRAINBOW2 and JCORSAIR areas. It bounds their generated lists and is
        /// passed as their area count, so changing it changes both.
        /// </summary>
        int MaxPerLedNum = 240;

        /// <summary>
        /// Fixed table of 23 entries, Index 0 to 22 in list order: 17 IOCOVER, 5 PCH, then JRGB1.
        /// This matches the count 23 passed for JONBOARD.
        /// </summary>
        private List<LedData> LedDataList_JONBOARD = new List<LedData>()
        {
            new LedData(0,"IOCOVER_1"),
            new LedData(1,"IOCOVER_2"),
            new LedData(2,"IOCOVER_3"),
            new LedData(3,"IOCOVER_4"),
            new LedData(4,"IOCOVER_5"),
            new LedData(5,"IOCOVER_6"),
            new LedData(6,"IOCOVER_7"),
            new LedData(7,"IOCOVER_8"),
            new LedData(8,"IOCOVER_9"),
            new LedData(9,"IOCOVER_10"),
            new LedData(10,"IOCOVER_11"),
            new LedData(11,"IOCOVER_12"),
            new LedData(12,"IOCOVER_13"),
            new LedData(13,"IOCOVER_14"),
            new LedData(14,"IOCOVER_15"),
            new LedData(15,"IOCOVER_16"),
            new LedData(16,"IOCOVER_17"),
            new LedData(17,"PCH_1"),
            new LedData(18,"PCH_2"),
            new LedData(19,"PCH_3"),
            new LedData(20,"PCH_4"),
            new LedData(21,"PCH_5"),
            new LedData(22,"JRGB1")
        };

        public NuvotonMCU_7B10()
        {
            type = "MB";
            DeviceName = "MEG Z390 GODLIKE";
            // Equals the number of Add calls below (four), so keep the two in step when an area is
            // added or removed.
            LedAreaCount = 4;
            CombineLedAreas.JPIPE1 = true;
            CombineLedAreas.JPIPE2 = true;
            CombineLedAreas.JRAINBOW1 = true;
            CombineLedAreas.JRAINBOW2 = true;
            CombineLedAreas.JCORSAIR = true;
            CombineLedAreas.JRGB = true;

            #region [List_LedAreaData追加]

            // Areas are appended in the order JONBOARD, JRAINBOW1, JRAINBOW2, JCORSAIR. Each count
            // argument equals its list length: 23, 200, 240 and 240.
            List_LedAreaData.Add(new LedAreaData("JONBOARD", 23, true, true, GetLedDataList_JONBOARD()));
            List_LedAreaData.Add(new LedAreaData("JRAINBOW1", 200, true, true, GetLedDataList_JRAINBOW1()));
            List_LedAreaData.Add(new LedAreaData("JRAINBOW2", MaxPerLedNum, true, true, GetLedDataList_JRAINBOW2()));
            List_LedAreaData.Add(new LedAreaData("JCORSAIR", MaxPerLedNum, true, true, GetLedDataList_JCORSAIR()));
            #endregion
        }

        #region [LEDデータリスト作成]

        /// <summary>
        /// Returns the field's own list object rather than a copy, so the JONBOARD area and this
        /// instance share one list.
        /// </summary>
        private List<LedData> GetLedDataList_JONBOARD()
        {
            return LedDataList_JONBOARD;    // 別項で出力する
        }

        /// <summary>
        /// Builds a new list on each call. Entry i gets Index i and name JRAINBOW1_(i+1), so i = 0
        /// gives JRAINBOW1_1 and i = 199 gives JRAINBOW1_200. Names are one-based while indexes are
        /// zero-based.
        /// </summary>
        private List<LedData> GetLedDataList_JRAINBOW1()
        {
            var resultList = new List<LedData>();

            for (int i = 0; i < 200; i++)
            {
                LedData Data = new LedData();
                Data.Index = i;
                Data.LedName = "JRAINBOW1_" + (i + 1).ToString();

                resultList.Add(Data);
            }

            return resultList;
        }

        /// <summary>
        /// Same loop bounded by MaxPerLedNum, giving 240 entries JRAINBOW2_1 to JRAINBOW2_240 at
        /// indexes 0 to 239.
        /// </summary>
        private List<LedData> GetLedDataList_JRAINBOW2()
        {
            var resultList = new List<LedData>();

            for (int i = 0; i < MaxPerLedNum; i++)
            {
                LedData Data = new LedData();
                Data.Index = i;
                Data.LedName = "JRAINBOW2_" + (i + 1).ToString();

                resultList.Add(Data);
            }

            return resultList;
        }

        /// <summary>
        /// Generates JCORSAIR_1 to JCORSAIR_240 at indexes 0 to 239, with one new list per call.
        /// </summary>
        private List<LedData> GetLedDataList_JCORSAIR()
        {
            var resultList = new List<LedData>();

            for (int i = 0; i < MaxPerLedNum; i++)
            {
                LedData Data = new LedData();
                Data.Index = i;
                Data.LedName = "JCORSAIR_" + (i + 1).ToString();

                resultList.Add(Data);
            }

            return resultList;
        }
        #endregion
    }
}
