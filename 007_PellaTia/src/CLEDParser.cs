using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using Microsoft.Win32;

namespace PellaTia
{
    /// <summary>
    /// The PC's LED parts, shared by the lighting app, the engine and the device library: a JSON
    /// list of parts in LEDParts.json beside the program, read on first use.
    /// </summary>
    public static class CLEDParser
    {
        public static string DataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LEDParts.json");
        public static List<PartItem> List_PartItem = new List<PartItem>();

        static CLEDParser()
        {
            LoadData();
        }

        /// <summary>
        /// Reads the parts again; a missing or unreadable file gives no parts.
        /// </summary>
        public static void LoadData()
        {
            try
            {
                List_PartItem = new JavaScriptSerializer().Deserialize<List<PartItem>>(File.ReadAllText(DataPath)) ?? new List<PartItem>();
            }
            catch (Exception)
            {
                List_PartItem = new List<PartItem>();
            }
            // JSON gives untyped arrays; the parts that carry ExtendParameter1 read it as a
            // List<int> or a List<List<int>>.
            foreach (PartItem part in List_PartItem.Where(p => p.ExtendParameter1 is IList))
            {
                List<object> list = ((IList)part.ExtendParameter1).Cast<object>().ToList();
                part.ExtendParameter1 = list.Count > 0 && list[0] is IList
                    ? (object)list.Select(l => ((IList)l).Cast<object>().Select(Convert.ToInt32).ToList()).ToList()
                    : list.Select(Convert.ToInt32).ToList();
            }
        }

        /// <summary>
        /// Writes the parts to the file when bWriteFile is set.
        /// </summary>
        public static void SaveData(bool bWriteFile)
        {
            if (bWriteFile)
            {
                File.WriteAllText(DataPath, new JavaScriptSerializer().Serialize(List_PartItem));
            }
        }

        /// <summary>
        /// Saves the parts and tells the engine which part to apply, and how (2 alone, 3 with its
        /// group): "MainDevice,Index,Status" in the LED value SubSyncStatus.
        /// </summary>
        public static void SetSubSyncStatus(string MainDevice, int Status, int Index)
        {
            SaveData(true);
            CRegistry.SetKeyValue("LED", "SubSyncStatus", MainDevice + "," + Index + "," + Status, RegistryValueKind.String);
        }
    }
}
