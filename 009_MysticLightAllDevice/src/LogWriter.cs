using System;
using System.IO;

namespace MysticLight_AllDevice
{
    /// <summary>
    /// Appends time-stamped lines to a log file under Log beside the program.
    /// </summary>
    public class LogWriter
    {
        private readonly string sLogPath;

        public LogWriter(string sFileName)
        {
            sLogPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", sFileName);
        }

        public void Log_Write(string sMessage)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(sLogPath));
                File.AppendAllText(sLogPath, string.Format("{0} | {1}{2}", DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), sMessage, Environment.NewLine));
            }
            catch (Exception)
            {
            }
        }
    }
}
