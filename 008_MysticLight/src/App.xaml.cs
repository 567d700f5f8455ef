/*
 * Holds shared static values for the whole app and, at startup, exits when another process named
 * Mystic_Light is already running; otherwise it sets a window status flag in DataCenter.
 */
using System.Diagnostics;
using System.Reflection;
using System.Windows;

namespace Mystic_Light
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public static string Manufacturer = "";
        public static string Product = "";
        public static string Version = "";
        public static int MBLEDType = 0;
        public static readonly string sAppTitleName = ((AssemblyTitleAttribute)Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), true)[0]).Title;

        private async void Application_Startup(object sender, StartupEventArgs e)
        {
            // The count includes this process itself, so any value above one means an earlier
            // instance is still running.
            if (Process.GetProcessesByName("Mystic_Light").Length > 1)
                System.Environment.Exit(0);
            DataCenter.Mystic_Light_WindowStatus = true;
        }
    }
}
