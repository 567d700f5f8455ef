/*
 * Describes one motherboard's addressable LED layout as a LedDeviceData. The constructor sets the
 * board type and name and switches off the header flags the board lacks. It then appends three
 * areas in a fixed order: the on-board group from a hand-written list, followed by two headers
 * whose LED entries are generated in loops. Generated entries use a zero-based Index and a
 * one-based name suffix.
 */
using System;
using System.Collections.Generic;

namespace DeviceData.MB
{
    // Device Name
    // MAG B460 TOMAHAWK

    // 板子的腳位分配
    // JONBOARD   = 8 板子上的led
    // JRAINBOW1  = 200
    // JRAINBOW2  = 240
    internal class NuvotonMCU_7C81 : LedDeviceData
    {
        /// <summary>
        /// Upper bound for the generated JRAINBOW2 and JCORSAIR lists; JRAINBOW1 uses its own
        /// literal 200.
        /// </summary>
        private int MaxPerLedNum = 240;
        /// <summary>
        /// Fixed names for the eight on-board positions, indices 0 to 7; this same list object
        /// becomes the JONBOARD area's LED list.
        /// </summary>
        private List<LedData> LedDataList_JONBOARD = new List<LedData>()
        {
            new LedData(0,"PCH_1"),
            new LedData(1,"PCH_2"),
            new LedData(2,"PCH_3"),
            new LedData(3,"PCH_4"),
            new LedData(4,"PCH_5"),
            new LedData(5,"PCH_6"),
            new LedData(6,"JRGB1"),
            new LedData(7,"JRGB2")
        };

        public NuvotonMCU_7C81()
        {
            type = "MB";
            DeviceName = "MAG B460 TOMAHAWK";
            LedAreaCount = 3;
            CombineLedAreas.JPIPE1 = false;
            CombineLedAreas.JPIPE2 = false;
            CombineLedAreas.JRAINBOW1 = true;
            CombineLedAreas.JRAINBOW2 = true;
            CombineLedAreas.JCORSAIR = false;
            CombineLedAreas.JRGB = true;

            // Areas are appended in this order, so List_LedAreaData[0] is JONBOARD, [1] is
            // JRAINBOW1 and [2] is JRAINBOW2, three in all to match LedAreaCount.
            List_LedAreaData.Add(new LedAreaData("JONBOARD", 8, true, true, GetLedDataList_JONBOARD()));
            List_LedAreaData.Add(new LedAreaData("JRAINBOW1", 200, true, true, GetLedDataList_JRAINBOW1()));
            List_LedAreaData.Add(new LedAreaData("JRAINBOW2", MaxPerLedNum, true, true, GetLedDataList_JRAINBOW2()));
        }

        private List<LedData> GetLedDataList_JONBOARD()
        {
            return LedDataList_JONBOARD;
        }

        private List<LedData> GetLedDataList_JRAINBOW1()
        {
            List<LedData> ledDataList = new List<LedData>();

            // For i = 0 the entry is Index 0 named "JRAINBOW1_1", and for i = 199 it is Index 199
            // named "JRAINBOW1_200".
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
        /// Builds MaxPerLedNum entries named JCORSAIR_1 to JCORSAIR_240, in the same pattern as the
        /// other generators.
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
