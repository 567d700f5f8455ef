/*
 * Sets up the LED layout of another motherboard as a LedDeviceData. It sets type "MB" and the
 * board name, leaves only the JRAINBOW1 and JRGB flags true, and appends two areas in order. The
 * on-board area reuses the fixed list field below, and the JRAINBOW1 area gets 200 entries built
 * in a loop with zero-based Index and one-based names. Apart from DeviceName, the class matches
 * NuvotonMCU_7C82 field for field.
 */
using System;
using System.Collections.Generic;

namespace DeviceData.MB
{
    // Device Name
    // MAG B460M BAZOOKA

    // 板子的腳位分配
    // JONBOARD   = 7 板子上的led
    // JRAINBOW1  = 200
    internal class NuvotonMCU_7C83 : LedDeviceData
    {
        /// <summary>
        /// Caps the JRAINBOW2 and JCORSAIR generators at 240 entries; JRAINBOW1 uses a literal 200.
        /// </summary>
        private int MaxPerLedNum = 240;
        /// <summary>
        /// One named entry at index 0, passed by reference into the JONBOARD area.
        /// </summary>
        private List<LedData> LedDataList_JONBOARD = new List<LedData>()
        {
            new LedData(0,"JRGB1")
        };

        public NuvotonMCU_7C83()
        {
            type = "MB";
            DeviceName = "MAG B460M BAZOOKA";
            // Two, one per Add call below.
            LedAreaCount = 2;
            CombineLedAreas.JPIPE1 = false;
            CombineLedAreas.JPIPE2 = false;
            CombineLedAreas.JRAINBOW1 = true;
            CombineLedAreas.JRAINBOW2 = false;
            CombineLedAreas.JCORSAIR = false;
            CombineLedAreas.JRGB = true;

            List_LedAreaData.Add(new LedAreaData("JONBOARD", 7, true, true, GetLedDataList_JONBOARD()));
            List_LedAreaData.Add(new LedAreaData("JRAINBOW1", 200, true, true, GetLedDataList_JRAINBOW1()));
        }

        private List<LedData> GetLedDataList_JONBOARD()
        {
            return LedDataList_JONBOARD;
        }

        private List<LedData> GetLedDataList_JRAINBOW1()
        {
            List<LedData> ledDataList = new List<LedData>();

            // i runs from 0 to 199, giving Index 0 "JRAINBOW1_1" through Index 199
            // "JRAINBOW1_200".
            for (int i = 0; i < 200; i++)
            {
                var ledData = new LedData();
                ledData.Index = i;
                ledData.LedName = "JRAINBOW1_" + (i + 1).ToString();

                ledDataList.Add(ledData);
            }
            return ledDataList;
        }

        private List<LedData> GetLedDataList_JRAINBOW2()
        {
            List<LedData> ledDataList = new List<LedData>();

            for (int i = 0; i < MaxPerLedNum; i++)
            {
                var ledData = new LedData();
                ledData.Index = i;
                ledData.LedName = "JRAINBOW2_" + (i + 1).ToString();

                ledDataList.Add(ledData);
            }
            return ledDataList;
        }

        /// <summary>
        /// Same loop shape as the other generators, producing JCORSAIR_1 to JCORSAIR_240.
        /// </summary>
        private List<LedData> GetLedDataList_JCORSAIR()
        {
            List<LedData> ledDataList = new List<LedData>();

            for (int i = 0; i < MaxPerLedNum; i++)
            {
                var ledData = new LedData();
                ledData.Index = i;
                ledData.LedName = "JCORSAIR_" + (i + 1).ToString();

                ledDataList.Add(ledData);
            }
            return ledDataList;
        }
    }
}
