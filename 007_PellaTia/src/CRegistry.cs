using System;
using Microsoft.Win32;

namespace PellaTia
{
    /// <summary>
    /// The suite's registry tree under HKEY_LOCAL_MACHINE, shared by its parts: one subkey per
    /// area ("LED", "LOG") under the project root, holding string values.
    /// </summary>
    public static class CRegistry
    {
        private static string Project_Name = @"One Dragon Center\Component\Mystic_Light";
        /// <summary>
        /// On a 64-bit OS the key lives under the Wow6432Node branch, so the watcher query and the
        /// registry access point at the same key that 32-bit writers use.
        /// </summary>
        public static string PELRAVEL_Project_Path { get { return (Environment.Is64BitOperatingSystem ? @"SOFTWARE\Wow6432Node\MSI\" : @"SOFTWARE\MSI\") + Project_Name; } }

        /// <summary>
        /// The value as text, or "" when the key or the value is missing.
        /// </summary>
        public static string GetKeyValue(string Key, string Name)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(PELRAVEL_Project_Path + "\\" + Key))
                {
                    return Convert.ToString(key?.GetValue(Name) ?? "");
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Writes the value, creating the key when it is missing; a failure is ignored.
        /// </summary>
        public static void SetKeyValue(string Key, string Name, object Value, RegistryValueKind Kind)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(PELRAVEL_Project_Path + "\\" + Key))
                {
                    key.SetValue(Name, Value, Kind);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
