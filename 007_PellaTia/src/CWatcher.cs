/*
 * Starts and stops a single WMI watcher that calls back whenever the registry value named Value
 * under the HKEY_LOCAL_MACHINE project key changes. StartWatcher first calls StopWatcher, so at
 * most one watcher stays live. It then builds the query and subscribes the callback. Both methods
 * act only when the callback's method text contains SyncWatcher.
 */
using System;
using System.Management;

namespace PellaTia
{
    /// <summary>
    /// Watches the project root's Value for the sync handlers (a callback whose name holds
    /// "SyncWatcher").
    /// </summary>
    public static class CWatcher
    {
        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);

        static ManagementEventWatcher RegEvent_DemoSync_Watcher;

        public static void StartWatcher(Delegate_EventWatcher In_CallbackFun)
        {
            // Method.ToString yields the method's signature text, and only a substring match on it
            // decides whether any watcher is made or stopped.
            string ThisMethodName = System.Convert.ToString(In_CallbackFun.Method);
            StopWatcher(ThisMethodName);

            if (ThisMethodName.IndexOf("SyncWatcher") > -1)
            {
                // WQL treats a backslash as an escape, so each one in the key path is doubled.
                WqlEventQuery query1 = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE " +
                    "Hive = 'HKEY_LOCAL_MACHINE'" +
                    @" AND KeyPath = '" + CRegistry.PELRAVEL_Project_Path.Replace(@"\", @"\\") + "' " +
                    "AND ValueName = 'Value'");
                RegEvent_DemoSync_Watcher = new ManagementEventWatcher(query1);
                RegEvent_DemoSync_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                RegEvent_DemoSync_Watcher.Start();
            }
        }
        public static void StopWatcher(string MethodName)
        {
            if (MethodName.IndexOf("SyncWatcher") > -1 && RegEvent_DemoSync_Watcher != null)
            {
                RegEvent_DemoSync_Watcher.Stop();
                RegEvent_DemoSync_Watcher.Dispose();
                // Cleared so a repeated StopWatcher does nothing and the next StartWatcher builds
                // a fresh watcher.
                RegEvent_DemoSync_Watcher = null;
            }
        }

    }
}
