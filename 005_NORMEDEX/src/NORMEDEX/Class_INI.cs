using System;
using System.IO;
using System.Linq;

namespace NORMEDEX
{
    /// <summary>
    /// Reads values of an INI file beside the program ("[Section]" lines, then "Key=Value" lines).
    /// </summary>
    public class Class_INI
    {
        private readonly string sPath;

        public Class_INI(string sFileName)
        {
            sPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sFileName);
        }

        /// <summary>
        /// The key's value in the section, or sDefault when the file, section or key is missing.
        /// </summary>
        public string IniReadValue(string sSection, string sKey, string sDefault)
        {
            if (!File.Exists(sPath))
                return sDefault;
            string sCurrent = null;
            foreach (string line in File.ReadAllLines(sPath).Select(l => l.Trim()))
            {
                if (line.StartsWith("[") && line.EndsWith("]"))
                    sCurrent = line.Substring(1, line.Length - 2);
                else if (string.Equals(sCurrent, sSection, StringComparison.OrdinalIgnoreCase) && line.IndexOf('=') > 0
                    && string.Equals(line.Substring(0, line.IndexOf('=')).Trim(), sKey, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(line.IndexOf('=') + 1).Trim();
            }
            return sDefault;
        }
    }
}
