/*
 * Writes timestamped lines to a daily service log, overwrites small data files, and holds the
 * paths of several .db files. LibLogWriter echoes each message to the console and appends it to a
 * log file. It rebuilds that file's name from the current date on every call, so a write after
 * midnight goes to a new file. DataWriter leaves the message as the only content of the file at
 * the given path. Each method guards its file writes with its own static lock object.
 */
using System;
using System.IO;

namespace BrideTia
{
    public class Log
    {
        private static readonly object Liblocker = new object();
        /// <summary>
        /// This is only the starting value, since LibLogWriter recomputes it on each call. Every
        /// occurrence of Program.ComponentName in the base directory is replaced, which puts logs
        /// under a Log folder.
        /// </summary>
        private static string sLibLogPath = string.Format(@"{0}\Service_{1}.log", AppDomain.CurrentDomain.BaseDirectory.Replace(Program.ComponentName, @"Log\" + Program.ComponentName), DateTime.Now.ToString("MM_dd_yyyy"));

        private static readonly object DBlocker = new object();
        /// <summary>
        /// GetTempPath already ends with a separator, but the machine TEMP variable on the next
        /// line does not, so only that format adds a backslash.
        /// </summary>
        public static readonly string sOverwolfVideoInfosPath = String.Format(@"{0}OverwolfVideoInfos.db", Path.GetTempPath());
        public static readonly string sOverwolfVideoInfosSystemPath = String.Format(@"{0}\OverwolfVideoInfos.db", Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.Machine));
        public static readonly string sOverwolfVideoInfosProgramDataPath = string.Format(@"{0}\MSI\{1}\{2}\OverwolfVideoInfos.db", Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), Program.CenterType, Program.ComponentName);
        public static readonly string sOverwolfSettingsPath = String.Format(@"{0}OverwolfSettings.db", Path.GetTempPath());
        public static void LibLogWriter(string sMessage, bool bFailed = false)
        {
            Console.WriteLine(sMessage);
            sLibLogPath = string.Format(@"{0}\Service_{1}.log", AppDomain.CurrentDomain.BaseDirectory.Replace(Program.ComponentName, @"Log\" + Program.ComponentName), DateTime.Now.ToString("MM_dd_yyyy"));
            if(!File.Exists(sLibLogPath))
            {
                DirectoryInfo NewPath = Directory.CreateDirectory(string.Format(@"{0}\", AppDomain.CurrentDomain.BaseDirectory.Replace(Program.ComponentName, @"Log\" + Program.ComponentName)));
                using(File.Create(sLibLogPath))
                {
                                       
                }
            }
            // Only the append is locked. The existence check and file creation above run outside
            // the lock, and CreateDirectory does nothing if the folder already exists.
            lock (Liblocker)
            {
                TextWriter TW = TextWriter.Synchronized(File.AppendText(sLibLogPath));

                if (bFailed)
                {
                    TW.WriteLine(string.Format("{0} | [ERROR] {1}", DateTime.Now.ToString(@"MM-dd-yyyy hh:mm:ss.fff"), sMessage));
                }
                else
                {
                    TW.WriteLine(string.Format("{0} | {1}", DateTime.Now.ToString(@"MM-dd-yyyy hh:mm:ss.fff"), sMessage));
                }

                TW.Flush();
                TW.Dispose();
                TW.Close();
            }
        }

        public static void DataWriter(string sPath, string sMessage)
        {
            if (!File.Exists(sPath))
            {
                // The folder is the text up to the last backslash, so sPath must contain one.
                // Without it, LastIndexOf returns -1 and Substring throws.
                DirectoryInfo NewPath = Directory.CreateDirectory(string.Format(@"{0}", sPath.Substring(0, sPath.LastIndexOf(@"\"))));
                using (File.Create(sPath))
                {
                }
            }
            else
            {
                lock (DBlocker)
                {
                    System.IO.File.Delete(sPath);
                }
            }

            lock (DBlocker)
            {
                // Any old file was deleted above, so AppendText starts an empty file and sMessage
                // becomes its only line.
                TextWriter TW = TextWriter.Synchronized(File.AppendText(sPath));
                TW.WriteLine(sMessage);
                TW.Flush();
                TW.Dispose();
                TW.Close();
            }
        }
    }
}
