/*
 * Wraps Newtonsoft.Json so that errors are written to the application's error log and not thrown.
 * Serialize produces compact single-line JSON that leaves out null-valued members, and returns an
 * empty string if it fails. Deserialize returns default(T) when the input is blank or cannot be
 * parsed.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using Newtonsoft.Json;

namespace Class_API
{
    public static class Class_Json
    {
        public static string Serialize<T>(T t) 
        {
            try
            {
                string sJson = JsonConvert.SerializeObject(t, Formatting.None, new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore });
                return sJson;
            }
            catch (Exception error)
            {
                // The log remark is the source file name of the current stack frame plus the
                // method name; the file part can be empty when no debug symbol information is
                // available.
                string Remark = Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name;
                NORMEDEX.App.LogMessage.WriteErrLog(Remark + " Error : " + error.ToString());
            }
            return String.Empty;
        }

        public static T Deserialize<T>(string sJson) 
        {
            // Null, empty or whitespace-only input skips parsing and falls through to default(T),
            // e.g. null for a class type or 0 for int.
            if (!String.IsNullOrEmpty(sJson) && !String.IsNullOrWhiteSpace(sJson))
            {
                try
                {
                    return JsonConvert.DeserializeObject<T>(sJson);
                }
                catch (Exception error)
                {
                    string Remark = Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name;
                    NORMEDEX.App.LogMessage.WriteErrLog(Remark + " Error : " + error.ToString());
                }
            }
            return default(T);
        }
    }
}
