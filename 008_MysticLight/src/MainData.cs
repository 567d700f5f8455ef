using NORMEDEX;

namespace Mystic_Light
{
    /// <summary>
    /// The objects that the app's classes share: its main window and its log (the suite's lighting
    /// log, kept by the engine's log class).
    /// </summary>
    internal static class MainData
    {
        internal static MainWindow main_window;
        internal static RenbeZa LogMessage = new RenbeZa(DataCenter.ProjectName, DataCenter.CurrentWorkPath);
    }

    internal static class Log
    {
        /// <summary>
        /// Writes a line to the app's log; a failure is marked as an error.
        /// </summary>
        internal static void RecordLogWriter(string sMessage, bool bFailed) =>
            MainData.LogMessage.WriteErrLog((bFailed ? "[ERROR] " : "") + sMessage);
    }
}
