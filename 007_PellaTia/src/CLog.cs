using System;
using System.IO;

namespace PellaTia
{
    /// <summary>
    /// The party sync's log: one line per entry in Log\PellaTia_MM_dd_yyyy.log beside the program;
    /// WriteLine writes the other programs' logs there too.
    /// </summary>
    public static class CLog
    {
        private static readonly object Locker = new object();

        public static void PrintLog(LogType Type, string ClassName, string FunctionName, string Message, int Code = 0)
        {
            WriteLine("PellaTia_" + DateTime.Now.ToString("MM_dd_yyyy") + ".log",
                string.Format(CBaseData.CultureInfoUS, "{0} | {1}.{2} | {3} | {4}", Type, ClassName, FunctionName, Code, Message));
        }

        /// <summary>
        /// Appends the line, after its time, to the file under Log beside the program.
        /// </summary>
        public static void WriteLine(string FileName, string Line)
        {
            try
            {
                string sPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
                lock (Locker)
                {
                    Directory.CreateDirectory(sPath);
                    File.AppendAllText(Path.Combine(sPath, FileName), DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff") + " | " + Line + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
