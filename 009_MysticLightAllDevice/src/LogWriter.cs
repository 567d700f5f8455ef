namespace MysticLight_AllDevice
{
    /// <summary>
    /// Appends time-stamped lines to a log file under Log beside the program, as the party sync's
    /// log does.
    /// </summary>
    public class LogWriter
    {
        private readonly string sFileName;

        public LogWriter(string sFileName)
        {
            this.sFileName = sFileName;
        }

        public void Log_Write(string sMessage)
        {
            PellaTia.CLog.WriteLine(sFileName, sMessage);
        }
    }
}
