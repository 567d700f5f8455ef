/*
 * Keeps daily counters for a fixed set of codes in the 32-bit view of the local-machine registry.
 * Once per day, it folds the previous day's counts into a history list and sends them onward.
 * Counters, the history list ("ListData") and the last counted day ("LastDate") all live under one
 * registry key, so they survive restarts. The constructor loads this state and runs one rollover
 * check, then starts a 24-hour timer. DataCount also runs the rollover check before every
 * increment, so counts from a previous day are archived before today's increment is added.
 * Rollover appends one record per code, drops records older than 30 days, saves the list, resets
 * the counters and sends the list. The list is cleared only when the send is acknowledged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Timers;

namespace API_Dynamic
{
    public class MiscellaneousDataCenter
    {
        /// <summary>
        /// Forms part of the registry path for every value this class reads or writes.
        /// </summary>
        private string sComponentName = "Game_Summary";

        private List<CodeData> L_CodeData = new List<CodeData>();
        /// <summary>
        /// The only codes counted. DataCount ignores any code not in this list, because
        /// DailyCollection is seeded from it.
        /// </summary>
        private List<string> L_code = new List<string> { "9a", "9b" };
        /// <summary>
        /// In-memory copy of today's count per code, mirrored to the registry DWORD value of the
        /// same name.
        /// </summary>
        private Dictionary<string, int> DailyCollection = new Dictionary<string, int>();
        /// <summary>
        /// Static, so all instances share one lock around the rollover logic, as they share the
        /// same registry key.
        /// </summary>
        private static object _storeDailyData = new object();
        /// <summary>
        /// Defaults to today and is replaced by the stored LastDate when one exists.
        /// </summary>
        private string sLastDate = DateTime.Now.ToString("yyyyMMdd");
        /// <summary>
        /// 8.64e+7 ms is 86,400,000 ms, which is 24 hours. The timer repeats by default, so the
        /// rollover check runs once a day even when DataCount is never called.
        /// </summary>
        private Timer t = new Timer(8.64e+7);
        public MiscellaneousDataCenter()
        {
            try
            {
                // Missing counters are created as 0 in the registry, so every code in L_code has
                // an entry in DailyCollection.
                for (int i = 0; i < L_code.Count; i++)
                {
                    object oCount = RegistryReadValue(RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + "\\Component\\" + sComponentName + "\\MiscellaneousData", L_code[i], RegistryView.Registry32);
                    if (oCount != null)
                    {
                        DailyCollection.Add(L_code[i], Convert.ToInt32(oCount));
                    }
                    else
                    {
                        RegistryWriteValue(RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + "\\Component\\" + sComponentName + "\\MiscellaneousData", L_code[i], 0, RegistryValueKind.DWord);
                        DailyCollection.Add(L_code[i], 0);
                    }
                }

                // The Storage Data list
                object lo = RegistryReadValue(RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + "\\Component\\" + sComponentName + "\\MiscellaneousData", "ListData", RegistryView.Registry32);
                if (lo != null)
                {
                    // A null or empty deserialization result is replaced with a fresh list, so
                    // later Add calls never hit null.
                    L_CodeData = API_Dynamic.CheckSupported.JSONDeSerializer<List<CodeData>>(Convert.ToString(lo));
                    if (L_CodeData == null || L_CodeData.Count == 0)
                        L_CodeData = new List<API_Dynamic.CodeData>();
                    else
                    {
                        for (int i = 0; i < DailyCollection.Count; i++)
                        {
                            if (L_CodeData.Count > i)
                            {
                                // Records saved without Ticks get them from Date, read as year
                                // (characters 0–3), month (4–5) and day (6–7) in yyyyMMdd form.
                                if (L_CodeData[i].Ticks == null)
                                {
                                    L_CodeData[i].Ticks = new DateTime(Convert.ToInt32(L_CodeData[i].Date.Substring(0, 4)), Convert.ToInt32(L_CodeData[i].Date.Substring(4, 2)), Convert.ToInt32(L_CodeData[i].Date.Substring(6, 2))).Ticks.ToString();
                                }
                            }
                        }
                    }
                }

                // Read Last Date
                object lObj = RegistryReadValue(RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + "\\Component\\" + sComponentName + "\\MiscellaneousData", "LastDate", RegistryView.Registry32);
                if (lObj != null)
                {
                    sLastDate = Convert.ToString(lObj);
                }

                // Runs the rollover once at start-up, so counts left over from a day that ended
                // while the process was not running are archived right away.
                StoreDailyCollectionData();

                t.Elapsed += new ElapsedEventHandler(T_Elapsed);
                t.Enabled = true;
                t.Start();
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(string.Format("MiscellaneousDataCenter failed : {0}", ex.Message), true);
            }
        }

        private void T_Elapsed(object sender, ElapsedEventArgs e)
        {
            StoreDailyCollectionData();
        }

        /// <summary>
        /// Stops and disposes the daily timer. Call it when the instance is no longer needed, or
        /// the timer keeps firing.
        /// </summary>
        public void Release()
        {
            t.Enabled = false;
            t.Stop();
            t.Close();
            t.Dispose();
        }

        /// <summary>
        /// Adds increase to the code's counter and persists both the new count and today's date.
        /// Unknown codes change nothing.
        /// </summary>
        public void DataCount(string sCode, int increase = 1)
        {
            // The rollover runs first, so a count left over from an earlier day is archived under
            // that day before this increment lands in the reset counter.
            StoreDailyCollectionData();

            if (DailyCollection.ContainsKey(sCode))
            {
                DailyCollection[sCode] = DailyCollection[sCode] + increase;
                RegistryWriteValue(RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + "\\Component\\" + sComponentName + "\\MiscellaneousData", sCode, DailyCollection[sCode], RegistryValueKind.DWord);
                // Storing today as LastDate is what lets the next rollover check detect that the
                // day has changed.
                RegistryWriteValue(RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + "\\Component\\" + sComponentName + "\\MiscellaneousData", "LastDate", DateTime.Now.ToString("yyyyMMdd"), RegistryValueKind.String);
                sLastDate = DateTime.Now.ToString("yyyyMMdd");
            }
        }

        private void StoreDailyCollectionData()
        {
            lock (_storeDailyData)
            {
                try
                {
                    string sTodayDate = DateTime.Now.ToString("yyyyMMdd");
                    // The registry value takes precedence over the in-memory field, so the check
                    // uses the last day that was persisted.
                    object oLastDate = RegistryReadValue(RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + "\\Component\\" + sComponentName + "\\MiscellaneousData", "LastDate", RegistryView.Registry32);
                    if (oLastDate != null)
                    {
                        sLastDate = Convert.ToString(oLastDate);
                    }

                    // Nothing happens while the stored day equals today. The format holds only
                    // digits, so ignoring case has no effect.
                    if (string.Compare(sLastDate, sTodayDate, StringComparison.InvariantCultureIgnoreCase) != 0 && this.L_CodeData != null)
                    {
                        for (int i = 0; i < DailyCollection.Count; i++)
                        {
                            // One record per counter, stamped with the last counted day rather
                            // than today. With codes "9a" and "9b", each rollover appends two
                            // records.
                            CodeData _CodeData = new CodeData();
                            _CodeData.Date = sLastDate;
                            _CodeData.Ticks = new DateTime(Convert.ToInt32(sLastDate.Substring(0, 4)), Convert.ToInt32(sLastDate.Substring(4, 2)), Convert.ToInt32(sLastDate.Substring(6, 2))).Ticks.ToString();
                            _CodeData.Code = DailyCollection.ElementAt(i).Key;
                            _CodeData.Data = DailyCollection.ElementAt(i).Value.ToString();
                            this.L_CodeData.Add(_CodeData);
                        }

                        // Iterates backwards so RemoveAt does not shift entries that have not been
                        // checked yet.
                        for (int x = L_CodeData.Count - 1; x >= 0; x--)
                        {
                            DateTime nowDate = DateTime.Now.Date;
                            DateTime logDate;
                            // Records with an unparsable Date are dropped. Age is measured in
                            // whole days, so a record exactly 30 days old stays and one 31 days
                            // old is removed.
                            if (!DateTime.TryParseExact(this.L_CodeData[x].Date, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out logDate) || (nowDate - logDate).TotalDays > 30)
                            {
                                this.L_CodeData.RemoveAt(x);
                            }
                        }

                        if (this.L_CodeData.Count > 0)
                        {
                            string sContents = JSONSerializer(this.L_CodeData);
                            RegistryWriteValue(RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + "\\Component\\" + sComponentName + "\\MiscellaneousData", "ListData", sContents, RegistryValueKind.String);
                            // Counters and LastDate are reset before sending. The history, already
                            // saved in ListData, is the only copy of the archived counts.
                            CleanDailyStore();

                            byte[] bData = Encoding.ASCII.GetBytes(sContents);
                            // The fixed eight-byte prefix is followed by the ASCII bytes of the
                            // JSON list.
                            byte[] bBuffer = new byte[] { 0x5, 0x3, 0x1, 0x8, 0x0, 0x0, 0x8, 0x2 };
                            // Resizing keeps the first eight bytes, and the JSON is copied right
                            // after them starting at offset 8.
                            Array.Resize<byte>(ref bBuffer, 8 + bData.Length);
                            Array.Copy(bData, 0, bBuffer, 8, bData.Length);

                            Log.LibLogWriter("Collection Data before send to kernel : " + sContents, false);

                            byte[] _rec = DataCenter.Transfer_ToAPI("Kernel", bBuffer);
                            // Only a one-byte reply of 0x01 counts as success. A reply of any
                            // other length or value keeps the list.
                            if (_rec.Length == 1 && _rec[0] == 0x01)
                            {
                                Log.LibLogWriter("Collection Data finish : " + sContents, false);
                                RegistryWriteValue(RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + "\\Component\\" + sComponentName + "\\MiscellaneousData", "ListData", "[]", RegistryValueKind.String);
                                this.L_CodeData.Clear();
                            }
                            else
                            {
                                // On failure, the list stays in memory and in ListData, so the
                                // next rollover appends to it and resends everything.
                                Log.LibLogWriter("Collection Data failed : " + sContents, true);
                            }
                        }
                        else
                        {
                            // Reached only when pruning removed every record. The stored list is
                            // reset to an empty JSON array.
                            Log.LibLogWriter("Collection Data Empty.", false);
                            RegistryWriteValue(RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + "\\Component\\" + sComponentName + "\\MiscellaneousData", "ListData", "[]", RegistryValueKind.String);
                            this.L_CodeData.Clear();
                        }

                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(string.Format("StoreDailyCollectionData failed : {0}", ex.Message), true);
                }
            }
        }

        /// <summary>
        /// Rebuilds DailyCollection with a zero for every code, writes matching zeros to the
        /// registry, and marks today as the last counted day.
        /// </summary>
        private void CleanDailyStore()
        {
            DailyCollection.Clear();
            for (int i = 0; i < L_code.Count; i++)
            {
                RegistryWriteValue(RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + "\\Component\\" + sComponentName + "\\MiscellaneousData", L_code[i], 0, RegistryValueKind.DWord);
                DailyCollection.Add(L_code[i], 0);
            }
            RegistryWriteValue(RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + "\\Component\\" + sComponentName + "\\MiscellaneousData", "LastDate", DateTime.Now.ToString("yyyyMMdd"), RegistryValueKind.String);
            sLastDate = DateTime.Now.ToString("yyyyMMdd");
        }

        /// <summary>
        /// Returns null when the key or value is missing or any exception occurs. Callers treat all
        /// of these the same as a value never written.
        /// </summary>
        private object RegistryReadValue(RegistryHive hKey, string sRegPath, string sValueName, RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                using (RegistryKey Key = RegistryKey.OpenBaseKey(hKey, hKeyView))
                {
                    using (RegistryKey subKey = Key.OpenSubKey(sRegPath, false))
                    {
                        if (subKey != null)
                        {
                            return subKey.GetValue(sValueName, null);
                        }
                    }
                }
            }
            catch (Exception)
            { }
            return null;
        }
        private void RegistryWriteValue(RegistryHive hKey, string sRegPath, string sValueName, object sResult, RegistryValueKind valueKind, RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                using (RegistryKey Key = RegistryKey.OpenBaseKey(hKey, hKeyView))
                {
                    // CreateSubKey opens the key for writing and creates it if absent. Any
                    // failure, such as lacking rights to the local-machine hive, is ignored
                    // without logging.
                    using (RegistryKey subKey = Key.CreateSubKey(sRegPath))
                    {
                        if (subKey != null)
                        {
                            subKey.SetValue(sValueName, sResult, valueKind);
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Returns an empty string if serialization throws, with nothing logged.
        /// </summary>
        private static String JSONSerializer<T>(T t)
        {
            String retObj = "";
            using (MemoryStream ms = new MemoryStream())
            {
                try
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
                    ser.WriteObject(ms, t);
                    retObj = Encoding.UTF8.GetString(ms.ToArray());
                }
                catch { }
            }
            return retObj;
        }

        /// <summary>
        /// Unlike the CheckSupported version, this one returns default(T) on error without logging.
        /// </summary>
        private static T JSONDeSerializer<T>(string JSONString)
        {
            T t = default(T);

            try
            {
                using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(JSONString)))
                {
                    t = (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
                }
            }
            catch { }
            return t;
        }
    }

    #region JSON Class
    /// <summary>
    /// One archived daily count: the day in yyyyMMdd form, that day's DateTime ticks as a string,
    /// the code, and the count as a string.
    /// </summary>
    [DataContract]
    public class CodeData
    {
        [DataMember(Name = "Date")]
        public string Date { get; set; }

        /// <summary>
        /// Holds DateTime.Ticks as text. The constructor fills it from Date for records stored
        /// without it.
        /// </summary>
        [DataMember(Name = "Ticks")]
        public string Ticks { get; set; }

        [DataMember(Name = "Code")]
        public string Code { get; set; }

        [DataMember(Name = "Data")]
        public string Data { get; set; }
    }
    #endregion
}
