/*
 * Provides one board's LED layout to LedDeviceData. The constructor sets identity fields and
 * CombineLedAreas flags, then appends a JONBOARD area and a JRAINBOW1 area. The JONBOARD table
 * here is created empty, and the JRAINBOW1 list is generated by a 200-step numbering loop.
 */
using System.Collections.Generic;

namespace DeviceData.MB
{
    /// <summary>
    /// MPG B550I GAMING EDGE WIFI(MS-7C92)
    /// </summary>
    internal class NuvotonMCU_7C92: LedDeviceData
    {
        /// <summary>
        /// Loop bound for the JRAINBOW2 and JCORSAIR getters.
        /// </summary>
        int MaxPerLedNum = 240;
        /// <summary>
        /// Starts with no entries, so the JONBOARD area is given an empty list object, not null.
        /// </summary>
        private List<LedData> LedDataList_JONBOARD = new List<LedData>();

        public NuvotonMCU_7C92()
        {
            type = "MB";
            DeviceName = "MPG B550I GAMING EDGE WIFI";
            // Equals the two Add calls below.
            LedAreaCount = 2;
            CombineLedAreas.JPIPE1 = false;
            CombineLedAreas.JPIPE2 = false;
            CombineLedAreas.JRAINBOW1 = true;
            CombineLedAreas.JRAINBOW2 = false;
            CombineLedAreas.JCORSAIR = false;
            CombineLedAreas.JRGB = false;

            #region [List_LedAreaData追加]

            // JONBOARD is appended first, then JRAINBOW1.
            List_LedAreaData.Add(new LedAreaData("JONBOARD", 6, true, true, GetLedDataList_JONBOARD()));
            List_LedAreaData.Add(new LedAreaData("JRAINBOW1", 200, true, true, GetLedDataList_JRAINBOW1()));
            #endregion
        }

        #region [LEDデータリスト作成]

        /// <summary>
        /// Returns the same empty list instance held by the field.
        /// </summary>
        private List<LedData> GetLedDataList_JONBOARD()
        {
            return LedDataList_JONBOARD;    // 別項で出力する
        }

        /// <summary>
        /// 200 entries per call. Entry i gets Index i and name JRAINBOW1_(i+1), from JRAINBOW1_1 up
        /// to JRAINBOW1_200.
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
        /// MaxPerLedNum (240) entries, JRAINBOW2_1 to JRAINBOW2_240.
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
        /// 240 entries, JCORSAIR_1 to JCORSAIR_240, with zero-based indexes.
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
