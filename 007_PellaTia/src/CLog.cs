using System;
using System.IO;

namespace PellaTia
{
    /// <summary>
    /// The party sync's log: one line per entry in Log\PellaTia_MM_dd_yyyy.log beside the program.
    /// </summary>
    public static class CLog
    {
        private static readonly object Locker = new object();

        public static void PrintLog(LogType Type, string ClassName, string FunctionName, string Message, int Code = 0)
        {
            try
            {
                string sPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
                lock (Locker)
                {
                    Directory.CreateDirectory(sPath);
                    File.AppendAllText(Path.Combine(sPath, "PellaTia_" + DateTime.Now.ToString("MM_dd_yyyy") + ".log"),
                        string.Format(CBaseData.CultureInfoUS, "{0} | {1} | {2}.{3} | {4} | {5}{6}", DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), Type, ClassName, FunctionName, Code, Message, Environment.NewLine));
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
