/*
 * Appends timestamped lines to a log file under the work path's drive root, falling back to a
 * registry value through CRegistry when writing fails.
 */
using System;
using System.IO;
using Microsoft.Win32;
using PellaTia;

namespace NORMEDEX {
    public class RenbeZa {
        private string ProjectName = "";
        private string CurrentWorkPath = "";
        private string Log_File = "";

        public RenbeZa(string _ProjectName, string _CurrentWorkPath) {
            ProjectName = _ProjectName;
            // Keeps the first three characters, so "D:\Tools" gives "D:\"; a shorter path makes
            // Substring throw.
            CurrentWorkPath = _CurrentWorkPath.Substring(0, 3);
            Log_File = CurrentWorkPath + "Log\\MysticLight_Log.txt";
        }

        public void WriteErrLog(string Content) {
            // This runs outside the try, so errors creating the folder reach the caller, not the
            // registry fallback.
            if (!Directory.Exists(Directory.GetParent(Log_File).FullName))
                Directory.CreateDirectory(Directory.GetParent(Log_File).FullName);

            DateTime tm = System.DateTime.Now;
            try {
                tm = System.DateTime.Now;

                using (StreamWriter swFromCall = new StreamWriter(Log_File, true)) {
                    swFromCall.WriteLine(tm.ToLocalTime().ToString() + "        " + Content + "\r");
                }
            }
            catch (Exception ex) {
                CRegistry.SetKeyValue("LOG", "WriteErrLog Exception1", tm.ToLocalTime().ToString() + "        " + ex.ToString(), RegistryValueKind.String);
            }
        }
    } //end o fclass  
}
