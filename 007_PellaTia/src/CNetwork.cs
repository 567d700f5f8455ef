/*
 * Opens or closes inbound firewall rules by running netsh.exe from the system folder as a hidden
 * child process. Both methods follow one pattern: turning a rule on first deletes any rule of that
 * name and then adds it, while turning it off only deletes it. Each netsh step waits for the
 * process to exit before the next one starts. One method handles an ICMPv4 rule with a fixed name;
 * the other handles a named rule for one local port and protocol.
 */
using System;
using System.Diagnostics;

namespace PellaTia {
    #region CNetwork

    static class CNetwork {
        /// <summary>
        /// True replaces the inbound ICMPv4 allow rule and false only deletes it. Each netsh run is
        /// hidden and awaited, and its exit code is not read.
        /// </summary>
        internal static void FirewallICMP(bool Status) {
            String NetshPath = Environment.GetFolderPath(Environment.SpecialFolder.System);

            using (Process pProcess = new Process()) {
                pProcess.StartInfo.FileName = System.IO.Path.Combine(NetshPath, "netsh.exe");

                // Deleting by name first stops repeated enables from piling up duplicate rules,
                // because netsh add does not replace a rule that has the same name.
                if (Status) {
                    pProcess.StartInfo.Arguments = "advfirewall firewall del rule name=\"Mystic Light Party Sync (ICMP)\"";
                    pProcess.StartInfo.UseShellExecute = false;
                    pProcess.StartInfo.CreateNoWindow = true;
                    pProcess.Start();
                    pProcess.WaitForExit();

                    pProcess.StartInfo.Arguments = "advfirewall firewall add rule name=\"Mystic Light Party Sync (ICMP)\" dir=in protocol=icmpv4 action=allow";
                    pProcess.StartInfo.UseShellExecute = false;
                    pProcess.StartInfo.CreateNoWindow = true;
                    pProcess.Start();
                    pProcess.WaitForExit();
                } else {
                    pProcess.StartInfo.Arguments = "advfirewall firewall del rule name=\"Mystic Light Party Sync (ICMP)\"";
                    pProcess.StartInfo.UseShellExecute = false;
                    pProcess.StartInfo.CreateNoWindow = true;
                    pProcess.Start();
                    pProcess.WaitForExit();
                }
            }
        }

        internal static void Firewall(Boolean Status, String ApplicationName, Int32 Port, String Protocol = "udp") {
            String NetshPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
            // Quotes are stripped so the name cannot close the quoted name= argument early, and a
            // null name becomes empty.
            ApplicationName = (ApplicationName ?? String.Empty).Replace("\"", String.Empty);
            // Protocol also loses its spaces, so it stays a single netsh token.
            Protocol = (Protocol ?? String.Empty).Replace("\"", String.Empty).Replace(" ", String.Empty);

            using (Process pProcess = new Process()) {
                pProcess.StartInfo.FileName = System.IO.Path.Combine(NetshPath, "netsh.exe");

                if (Status) {
                    pProcess.StartInfo.Arguments = "advfirewall firewall del rule name=\"" + ApplicationName + "\"";
                    pProcess.StartInfo.UseShellExecute = false;
                    pProcess.StartInfo.CreateNoWindow = true;
                    pProcess.Start();
                    pProcess.WaitForExit();

                    // For example, name App, port 5000 and udp give: add rule name="App" dir=in
                    // protocol=udp localport=5000 action=allow.
                    pProcess.StartInfo.Arguments = "advfirewall firewall add rule name=\"" + ApplicationName + "\" dir=in protocol=" + Protocol + " localport=" + Port.ToString() + " action=allow";
                    pProcess.StartInfo.UseShellExecute = false;
                    pProcess.StartInfo.CreateNoWindow = true;
                    pProcess.Start();
                    pProcess.WaitForExit();
                } else {
                    pProcess.StartInfo.Arguments = "advfirewall firewall del rule name=\"" + ApplicationName + "\"";
                    pProcess.StartInfo.UseShellExecute = false;
                    pProcess.StartInfo.CreateNoWindow = true;
                    pProcess.Start();
                    pProcess.WaitForExit();
                }
            }
        }
    }

    #endregion
}
