/*
 * Describes one board's three LED areas via LedDeviceData. The constructor assigns identity fields
 * and CombineLedAreas flags, then appends JONBOARD, JRAINBOW1 and JRAINBOW2. The getters supply
 * the lists: JONBOARD returns a two-entry table, and the JRAINBOW getters build numbered lists of
 * 200 and MaxPerLedNum entries.
 */
using System.Collections.Generic;

namespace DeviceData.MB
{
    /// <summary>
    /// MAG B550M BAZOOKA(MS-7C95)
    /// </summary>
    internal class NuvotonMCU_7C95: LedDeviceData
    {
        /// <summary>
        /// Shared bound for the JRAINBOW2 and JCORSAIR loops, and the JRAINBOW2 area count.
        /// </summary>
        int MaxPerLedNum = 240;

        /// <summary>
        /// Two entries, JRGB1 at Index 0 and JRGB2 at Index 1. The trailing comma after the last
        /// initializer is legal C# and adds nothing.
        /// </summary>
        private List<LedData> LedDataList_JONBOARD = new List<LedData>()
        {
            new LedData(0,"JRGB1"),
            new LedData(1,"JRGB2"),
        };

        public NuvotonMCU_7C95()
        {
            type = "MB";
            DeviceName = "MAG B550M BAZOOKA";
            // Equals the three Add calls below.
            LedAreaCount = 3;
            CombineLedAreas.JPIPE1 = false;
            CombineLedAreas.JPIPE2 = false;
            CombineLedAreas.JRAINBOW1 = true;
            CombineLedAreas.JRAINBOW2 = true;
            CombineLedAreas.JCORSAIR = false;
            CombineLedAreas.JRGB = true;

            #region [List_LedAreaData追加]

            // Appended in order JONBOARD, JRAINBOW1, JRAINBOW2.
            List_LedAreaData.Add(new LedAreaData("JONBOARD", 8, true, true, GetLedDataList_JONBOARD()));
            List_LedAreaData.Add(new LedAreaData("JRAINBOW1", 200, true, true, GetLedDataList_JRAINBOW1()));
            List_LedAreaData.Add(new LedAreaData("JRAINBOW2", MaxPerLedNum, true, true, GetLedDataList_JRAINBOW2()));
            #endregion
        }

        #region [LEDデータリスト作成]

        /// <summary>
        /// Returns the field's list object, so the area and this instance share it.
        /// </summary>
        private List<LedData> GetLedDataList_JONBOARD()
        {
            return LedDataList_JONBOARD;    // 別項で出力する
        }

        /// <summary>
        /// Builds 200 entries on each call. i = 0 gives Index 0 and JRAINBOW1_1, and i = 199 gives
        /// Index 199 and JRAINBOW1_200.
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
        /// Builds MaxPerLedNum (240) entries, JRAINBOW2_1 to JRAINBOW2_240.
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
        /// Builds 240 entries, JCORSAIR_1 to JCORSAIR_240.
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
