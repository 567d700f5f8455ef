/*
 * Appends timestamped lines to a log file named by the current date under the application's base
 * directory, and marks failures with [ERROR]. Before each write it works out the path again,
 * creates the folder and an empty file when the file is missing, and recreates the file empty once
 * it grows past the size limit. The append itself runs under one static lock shared by every
 * caller.
 */
using System;
using System.IO;
using System.Security.Principal;

namespace API_Nanoleaf
{
    class Log
    {
        private static object Liblocker = new Object();
        /// <summary>
        /// The date part is month_day_year, so each day writes to its own file.
        /// </summary>
        private static string sLibLogPath = string.Format("{0}\\Log\\API_Nanoleaf\\Library_{1}.log", AppDomain.CurrentDomain.BaseDirectory, DateTime.Now.ToString("MM_dd_yyyy"));
        /// <summary>
        /// 5 * 1024 * 1024 = 5,242,880 bytes; a file longer than this is deleted and started again
        /// empty, and its earlier lines are lost.
        /// </summary>
        private static int Log_MaxSize = 1024 * 1024 * 5; // 5mb       

        public static void LibLogWriter(string sMessage, bool bFailed = false)
        {
            // Worked out again on every call, so a process still running when the day changes
            // moves on to the new day's file.
            sLibLogPath = string.Format("{0}\\Log\\API_Nanoleaf\\Library_{1}.log", AppDomain.CurrentDomain.BaseDirectory, DateTime.Now.ToString("MM_dd_yyyy"));
            if (!File.Exists(sLibLogPath))
            {
                Directory.CreateDirectory(string.Format("{0}\\Log\\API_Nanoleaf\\", AppDomain.CurrentDomain.BaseDirectory));
                using (FileStream fs = File.Create(sLibLogPath))
                {

                }
            }
            else
            {
                FileInfo fi = new FileInfo(sLibLogPath);

                if (fi.Exists)
                {
                    if (fi.Length > Log_MaxSize)
                    {
                        fi.Delete();

                        using (FileStream fs = File.Create(sLibLogPath))
                        {

                        }
                    }
                }
            }

            lock (Liblocker)
            {
                // The file is opened for appending and closed again within each call, so no handle
                // stays open between messages.
                TextWriter logWriter = TextWriter.Synchronized(File.AppendText(sLibLogPath));
                if (bFailed)
                    logWriter.WriteLine(string.Format("{0} | [ERROR] {1}", DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), sMessage));
                else
                    logWriter.WriteLine(string.Format("{0} | {1}", DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), sMessage));
                logWriter.Flush();
                logWriter.Dispose();
                logWriter.Close();
            }
        }
    }
}
