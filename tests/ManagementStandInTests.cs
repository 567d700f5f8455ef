using System.Management;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class ManagementStandInTests
    {
        [Fact]
        public void Watcher_FiresOnceForItsValueOnly()
        {
            // the query in the form that 003's BrideTia builds for its Service values; each value is
            // written through a key that is closed at once, as the programs write
            string keyPath = @"SOFTWARE\WOW6432Node\PELRAVEL\Test Center\Component\WatcherTest\Service";
            PluginFixture.SetValue("", "IsRunning", 0, RegistryValueKind.DWord, keyPath);
            var query = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='" + keyPath.Replace(@"\", @"\\") + "' AND ValueName='IsRunning'");
            int fired = 0;
            using (var watcher = new ManagementEventWatcher(query))
            {
                watcher.EventArrived += (s, e) => Interlocked.Increment(ref fired);
                watcher.Start();
                PluginFixture.SetValue("", "Input", "other value", RegistryValueKind.String, keyPath);
                Thread.Sleep(400);
                Assert.Equal(0, fired);
                PluginFixture.SetValue("", "IsRunning", 1, RegistryValueKind.DWord, keyPath);
                Thread.Sleep(400);
                Assert.Equal(1, fired);
            }
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\WOW6432Node\PELRAVEL\Test Center");
        }

        [Fact]
        public void HardwareQuery_FindsNothing_AndTheCallerSaysNotFound()
        {
            Assert.False(MysticLight_AllDevice.Device.Monitor.MPG.PELRAVEL_MLC.CheckMPGByWMI());
        }
    }
}
