// Stand-in for WMI's registry event watcher (System.Management), which Mono does not implement.
// It reads Hive, KeyPath and ValueName out of a RegistryValueChangeEvent WQL query and polls that
// registry value through Microsoft.Win32.Registry, raising EventArrived when it changes.
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Win32;

namespace System.Management
{
    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    public class EventArrivedEventArgs : EventArgs
    {
    }

    public class WqlEventQuery
    {
        public WqlEventQuery(string queryString) { QueryString = queryString; }

        private string QueryString { get; }

        internal string Condition(string name)
        {
            Match m = Regex.Match(QueryString, name + @"\s*=\s*'([^']*)'", RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[1].Value : null;
        }
    }

    public class ManagementEventWatcher : IDisposable
    {
        /// <summary>How often the watched value is read, in milliseconds.</summary>
        private const int PollInterval = 100;

        readonly RegistryKey hive;
        readonly string keyPath, valueName;
        Thread thread;
        string last;

        public event EventArrivedEventHandler EventArrived;

        public ManagementEventWatcher(WqlEventQuery query)
        {
            hive = query.Condition("Hive") == "HKEY_CURRENT_USER" ? Registry.CurrentUser : Registry.LocalMachine;
            keyPath = query.Condition("KeyPath").Replace(@"\\", @"\");
            valueName = query.Condition("ValueName");
        }

        // Mono's registry counts two open keys of one name and access as one: closing either
        // closes both, and the other then reads nothing and cannot write. The watchers take turns,
        // and open the key under its name with a trailing backslash, which the program's own keys
        // never have, so a poll does not close a key that the program holds open at that moment.
        static readonly object readLock = new object();

        string Read()
        {
            // Mono has no WOW64 redirection: what a 32-bit view writes under SOFTWARE\X, which WMI
            // sees as SOFTWARE\WOW6432Node\X, stays under SOFTWARE\X here.
            lock (readLock)
            using (RegistryKey key = hive.OpenSubKey(keyPath + @"\") ?? hive.OpenSubKey(Regex.Replace(keyPath, @"WOW6432Node\\", "", RegexOptions.IgnoreCase) + @"\"))
            {
                object v = key?.GetValue(valueName);
                return v is byte[] b ? BitConverter.ToString(b) : v is string[] s ? string.Join("\n", s) : v?.ToString();
            }
        }

        public void Start()
        {
            lock (this)
            {
                last = Read();
                if (thread != null)
                    return;
                thread = new Thread(Poll) { IsBackground = true };
                thread.Start();
            }
        }

        void Poll()
        {
            string seen = last;
            while (true)
            {
                Thread.Sleep(PollInterval);
                lock (this)
                {
                    if (thread != Thread.CurrentThread)
                        return;
                    // A value counts once two reads in a row agree: Mono rewrites a key's file in
                    // place, so while another process writes it, the value can read as missing.
                    string now = Read();
                    bool stable = now == seen;
                    seen = now;
                    if (!stable || now == last)
                        continue;
                    last = now;
                }
                EventArrived?.Invoke(this, new EventArrivedEventArgs());
            }
        }

        public void Stop()
        {
            lock (this)
                thread = null;
        }

        public void Dispose() { Stop(); }
    }
}
