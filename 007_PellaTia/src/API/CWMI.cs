/*
 * Runs WMI queries against the root\CIMV2 namespace and turns the returned management objects into
 * name/value lists or plain strings for callers. Each method builds its own searcher from a class
 * name, so they share no state and can be called in any order. Every method swallows exceptions
 * and returns whatever it had built up to that point, or an empty result.
 */
using System;
using System.Collections.Generic;

namespace PellaTia.API
{
    /// <summary>
    /// WMI 처리
    /// </summary>
    internal static class CWMI
    {
        /// <summary>
        /// WMI 정보
        /// </summary>
        public struct Struct_WMI
        {
            /// <summary>
            /// Property name exactly as WMI reports it.
            /// </summary>
            public string Name { get; set; }
            /// <summary>
            /// Raw property value, or an empty string where WMI gave null, so GetWMI never leaves
            /// it null.
            /// </summary>
            public object Value { get; set; }
        }

        /// <summary>
        /// WMI 정보 가져오기
        /// </summary>
        /// <param name="ClassName">WMI Class 이름</param>
        /// <param name="Filter">a = 'name' 형식 , 빈문자열이면 조회전체</param>
        /// <returns></returns>
        internal static List<Struct_WMI>[] GetWMI(string ClassName, string Filter)
        {
            // Starts as an empty array so a failure before the query completes returns zero
            // entries rather than null.
            List<Struct_WMI>[] rs = new List<Struct_WMI>[0];
            try
            {
                System.Management.ManagementObjectSearcher ms = null;
                int iIndex = 0;
                // A null or empty Filter selects every instance; otherwise Filter is appended
                // verbatim after WHERE, e.g. Win32_Process with Name = 'x' gives SELECT * FROM
                // Win32_Process WHERE Name = 'x'.
                if (string.IsNullOrEmpty(Filter))
                    ms = new System.Management.ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM " + ClassName);
                else
                    ms = new System.Management.ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM " + ClassName + " WHERE " + Filter);

                // One slot per returned object; the foreach calls Get() again, so the query runs
                // twice, and iIndex fills the slots in enumeration order.
                rs = new List<Struct_WMI>[ms.Get().Count];
                foreach (System.Management.ManagementObject mo in ms.Get())
                {
                    // Each slot gets a list of every property of one object.
                    rs[iIndex] = new List<Struct_WMI>();
                    foreach (System.Management.PropertyData prop in mo.Properties)
                    {
                        Struct_WMI wmi = new Struct_WMI();
                        wmi.Name = prop.Name;
                        // Null property values become an empty string so consumers can call
                        // ToString on Value without a null check.
                        if (prop.Value == null)
                            wmi.Value = "";
                        else
                            wmi.Value = prop.Value;

                        rs[iIndex].Add(wmi);
                    }
                    iIndex++;
                }
            }
            catch { }
            return rs;
        }

        /// <summary>
        /// WMI 값 가져오기
        /// </summary>
        /// <param name="ClassName">WMI Class 이름</param>
        /// <param name="KeyName">가져오고자 하는 Key 이름</param>
        /// <returns></returns>
        internal static string[] GetWMIValue(string ClassName, string[] KeyName)
        {
            // One slot per requested key, in KeyName order; slots stay null if the query fails or
            // returns no instance.
            string[] sKeyValue = new string[KeyName.Length];
            try
            {
                System.Management.ManagementObjectSearcher ms = new System.Management.ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM " + ClassName);
                foreach (System.Management.ManagementObject mo in ms.Get())
                {
                    // Each instance writes into the same slots, so the array ends up holding the
                    // values of the last instance enumerated; a null property makes ToString
                    // throw, which ends the scan through the empty catch.
                    for (int i = 0; i < KeyName.Length; i++)
                        sKeyValue[i] = mo[KeyName[i]].ToString();
                }
            }
            catch { }
            return sKeyValue;
        }

        /// <summary>
        /// WMI Class 내 모든 Value 가져오기
        /// </summary>
        /// <param name="ClassName">WMI Class 이름</param>
        /// <param name="KeyName">가져오고자 하는 Key 이름</param>
        /// <returns></returns>
        internal static List<string[]> GetWMIValues(string ClassName, string[] KeyName)
        {
            string[] sKeyValue = null;
            List<string[]> result = new List<string[]>();
            object v = "";
            try
            {
                System.Management.ManagementObjectSearcher ms = new System.Management.ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM " + ClassName);
                foreach (System.Management.ManagementObject mo in ms.Get())
                {
                    // A fresh array per instance, so rows in the result never share storage.
                    sKeyValue = new string[KeyName.Length];
                    for (int i = 0; i < KeyName.Length; i++)
                    {
                        v = mo[KeyName[i]];
                        // A null property is stored as the literal text null, unlike GetWMI, which
                        // stores an empty string.
                        sKeyValue[i] = v == null ? "null" : v.ToString();
                    }
                    // One row per instance, with columns in the same order as KeyName.
                    result.Add(sKeyValue);
                }
            }
            catch { }
            return result;
        }

        /// <summary>
        /// WMI 매칭키 만으로 값 가져오기
        /// </summary>
        /// <param name="ClassName">WMI Class 이름</param>
        /// <param name="Match_KeyName">매칭 Key 이름</param>
        /// <param name="Match_KeyValue">매칭 Key 밸류</param>
        /// <param name="Search_KeyName">가져오고자 하는 Key 이름</param>
        /// <returns></returns>
        internal static string GetSearchWMIValue(string ClassName, string Match_KeyName, string Match_KeyValue, string Search_KeyName)
        {
            try
            {
                System.Management.ManagementObjectSearcher ms = new System.Management.ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM " + ClassName);
                foreach (System.Management.ManagementObject mo in ms.Get())
                {
                    // Compares the string form of the property with string.Equals, which is
                    // ordinal and case-sensitive; instances with no value for Match_KeyName are
                    // skipped.
                    if (mo[Match_KeyName] != null && Match_KeyValue.Equals(mo[Match_KeyName].ToString()))
                    {
                        // The first matching instance with a non-null Search_KeyName value wins; a
                        // match whose value is null lets the scan go on to later instances.
                        if (mo[Search_KeyName] != null)
                            return mo[Search_KeyName].ToString();
                    }
                }
            }
            catch { }
            // Empty string when no instance matched or any exception was raised.
            return "";
        }
    }
}
