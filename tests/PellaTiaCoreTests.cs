/*
 * Loads CLEDParser's part items from a temporary JSON file, changes them, saves them and reloads
 * them to check what survives the round trip. WithParts points the static DataPath at the temp
 * file, loads it and runs the test body. It then deletes the file, restores the path and reloads,
 * even if the body throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PellaTia;
using SyncData;
using Xunit;

namespace Tests
{
    public class PellaTiaCoreTests
    {
        /// <summary>
        /// Two parts, the first with a flat ExtendParameter1 array and the second with a nested
        /// one; enum members go in as their integer values, so loading must turn both shapes and
        /// the numbers back into typed values.
        /// </summary>
        static readonly string Parts = "[{\"Index\":0,\"ItemType\":\"M01\",\"MainDevice\":\"JRGB\",\"ShowName\":\"JRGB1\",\"DeviceName\":[" + (int)EnumDeviceName.JRGB1 + "]," +
            "\"Style\":[" + (int)EnumStyle.OneColor + "],\"StyleSelectIndex\":0,\"RGBValue\":[255,0,0],\"Speed\":[2,1],\"Brightness\":[10,10],\"ExtendParameter1\":[5,6]}," +
            "{\"Index\":1,\"ItemType\":\"V0\",\"MainDevice\":\"VGA\",\"ShowName\":\"GPU\",\"ExtendParameter1\":[[1,2],[3]]}]";

        static void WithParts(Action test)
        {
            string saved = CLEDParser.DataPath;
            CLEDParser.DataPath = Path.GetTempFileName();
            try
            {
                File.WriteAllText(CLEDParser.DataPath, Parts);
                CLEDParser.LoadData();
                test();
            }
            finally
            {
                File.Delete(CLEDParser.DataPath);
                CLEDParser.DataPath = saved;
                CLEDParser.LoadData();
            }
        }

        [Fact]
        public void Parts_LoadChangeSaveAndLoadBackEqual()
        {
            WithParts(() =>
            {
                Assert.Equal(2, CLEDParser.List_PartItem.Count);
                Assert.Equal(new List<int> { 5, 6 }, CLEDParser.List_PartItem[0].ExtendParameter1 as List<int>);
                // The second part's [[1,2],[3]] loads as a list of lists, so element [1][0] is 3.
                Assert.Equal(3, (CLEDParser.List_PartItem[1].ExtendParameter1 as List<List<int>>)[1][0]);
                CLEDParser.List_PartItem[0].RGBValue = new byte[] { 0, 128, 255 };
                CLEDParser.List_PartItem[0].Style[0] = EnumStyle.ColorWave;
                CLEDParser.SaveData(true);
                // Clearing first means the asserts below can only pass on values read back from
                // the saved file.
                CLEDParser.List_PartItem.Clear();
                CLEDParser.LoadData();
                Assert.Equal(new byte[] { 0, 128, 255 }, CLEDParser.List_PartItem[0].RGBValue);
                Assert.Equal(EnumStyle.ColorWave, CLEDParser.List_PartItem[0].Style[0]);
                Assert.Equal(EnumDeviceName.JRGB1, CLEDParser.List_PartItem[0].DeviceName[0]);
            });
        }

        [Fact]
        public void SetSubSyncStatus_SavesThePartsAndTellsWhichPart()
        {
            WithParts(() =>
            {
                CLEDParser.List_PartItem[1].StyleSelectIndex = 4;
                CLEDParser.SetSubSyncStatus(CLEDParser.List_PartItem[1].MainDevice, 3, CLEDParser.List_PartItem[1].Index);
                // The expected value joins the main device, the part's Index and the 3 passed in:
                // "VGA", 1 and 3.
                Assert.Equal("VGA,1,3", CRegistry.GetKeyValue("LED", "SubSyncStatus"));
                CLEDParser.LoadData();
                // StyleSelectIndex 4 was only set in memory, so reading it back after LoadData
                // shows SetSubSyncStatus saved the parts.
                Assert.Equal(4, CLEDParser.List_PartItem[1].StyleSelectIndex);
            });
        }
    }
}
