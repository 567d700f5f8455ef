/*
 * Starts the plug-in through PluginHost under a throwaway registry root and temp folder, drives it
 * with Transfer_Command byte commands, and checks the registry values and service Input it writes.
 * The fixture first starts it with a PCB version the support list lacks, records the IsRunning
 * that start leaves and releases it, then starts the instance the tests share. xUnit builds one
 * fixture for the class, so every test sees the same plug-in and registry, and tests that count
 * something read the counter before acting. Dispose releases the plug-in before deleting the
 * registry tree and the folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using API_Dynamic;
using Examples;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    // The 002 plug-in, started as the example host starts it, with a support list that names this
    // board and a game list made here.
    public class PluginFixture : IDisposable
    {
        public const string Root = @"SOFTWARE\PluginTests\Center";
        public const string Service = Root + @"\Component\Game_Summary\Service";
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "plugin-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Collects every string the plug-in hands to the host callback; the callback and the tests
        /// both lock the list itself before touching it.
        /// </summary>
        public readonly List<string> Sent = new List<string>();
        public PluginClass Plugin;
        public int UnsupportedEntry;

        public PluginFixture()
        {
            Directory.CreateDirectory(Dir);
            WriteSupportList();
            WriteGames(Dir, false);
            // IsRunning is set to 1 first, so the 0 read after the unsupported start shows that
            // the start itself cleared it.
            SetValue(@"\Component\Game_Summary\Service", "IsRunning", 1, RegistryValueKind.DWord);

            // a board that the list does not name: not supported, the service is told to stop
            var other = PluginHost.Start(Root, Dir, Path.Combine(Dir, "games.json"), "PELRAVEL", "MS-7C02", "2.0", s => { });
            // Read before Release and kept for
            // MainEntry_ChecksSupportThenStartsServiceAndSyncsGames to assert.
            UnsupportedEntry = (int)Value(@"\Component\Game_Summary\Service", "IsRunning");
            other.Release();

            Plugin = PluginHost.Start(Root, Dir, Path.Combine(Dir, "games.json"), "PELRAVEL", "MS-7C02", "1.0", s => { lock (Sent) Sent.Add(s); });
        }

        // the support list beside the program (and beside Examples.exe, which the tests run as the host)
        public static void WriteSupportList()
        {
            string cfgDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Game_Summary");
            Directory.CreateDirectory(cfgDir);
            // The single list entry is Base64 of JSON naming board 7C02 and PCB 1.0, which matches
            // "MS-7C02" with "1.0" in the second start but not "2.0" in the first.
            string entry = Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"MB\":\"7C02\",\"PCB\":\"1.0\"}"));
            File.WriteAllText(Path.Combine(cfgDir, "API_Game_Summary.cfg"), "{\"VERSION\" : \"1.0\",\n\"LIST\" : [\n" + entry + "\n]}\n");
        }

        public static void WriteGames(string dir, bool dotaEnabled)
        {
            // Three installed games: the first has its option on, the second follows dotaEnabled,
            // and the third starts off and is the one the capture test turns on and off.
            File.WriteAllText(Path.Combine(dir, "games.json"), "{\"Enabled\":true,\"Option\":[{\"Title\":\"Game Highlight\"}],\"Data\":[" +
                "{\"GUID\":\"95324862-6f3f-47ab-a988-a97cae784163\",\"Installed\":true,\"Option\":[true]}," +
                "{\"GUID\":\"95324862-6f3f-47ab-a988-a97cae78416c\",\"Installed\":true,\"Option\":[" + (dotaEnabled ? "true" : "false") + "]}," +
                "{\"GUID\":\"95324862-6f3f-47ab-a988-a97cae784164\",\"Installed\":true,\"Option\":[false]}]}");
        }

        // Keys are disposed after use: Mono's registry keeps a key that stays open as this process's
        // own copy, which no longer sees what other processes write.
        public static object Value(string subKey, string name, string root = Root)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(root + subKey))
                return key?.GetValue(name);
        }

        public static void SetValue(string subKey, string name, object value, RegistryValueKind kind = RegistryValueKind.String, string root = Root)
        {
            // CreateSubKey makes any missing keys along the path, so values can be set before the
            // plug-in has built its tree.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(root + subKey))
                key.SetValue(name, value, kind);
        }

        public static readonly string Examples = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Examples.exe");

        // Runs a program as another process (Mono splits the arguments as a shell does) and returns what it printed.
        public static string Run(string fileName, params string[] args)
        {
            // Each argument is wrapped in single quotes and joined with spaces, so ("-e", "X")
            // becomes '-e' 'X' and an argument containing spaces reaches the program whole.
            var start = new ProcessStartInfo(fileName, "'" + string.Join("' '", args) + "'") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(start))
            {
                // Output is read to its end before WaitForExit, because waiting first could block
                // if the child fills the redirected pipe.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        public static string Input => (string)Value(@"\Component\Game_Summary\Service", "Input");

        public void Dispose()
        {
            Plugin.Release();
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\PluginTests");
            Directory.Delete(Dir, true);
        }
    }

    public class PluginTests : IClassFixture<PluginFixture>
    {
        readonly PluginFixture f;
        const string Games = @"\Component\Game_Summary\Settings\Games\";

        public PluginTests(PluginFixture fixture) { f = fixture; }

        /// <summary>
        /// Commands are written here as hex strings such as "12 03 10", and PluginHost.ParseHex
        /// gives the bytes.
        /// </summary>
        static byte[] Cmd(string hex) => PluginHost.ParseHex(hex);

        static bool WaitFor(Func<bool> condition)
        {
            // Polls up to 40 times, 100 ms apart (about four seconds), then checks once more so
            // the result reflects the final state.
            for (int i = 0; i < 40 && !condition(); i++)
                Thread.Sleep(100);
            return condition();
        }

        [Fact]
        public void MainEntry_ChecksSupportThenStartsServiceAndSyncsGames()
        {
            Assert.Equal(0, f.UnsupportedEntry);
            Assert.Equal(1, PluginFixture.Value(@"\Component\Game_Summary\Service", "IsRunning"));
            Assert.Equal(1, PluginFixture.Value(Games + "95324862-6f3f-47ab-a988-a97cae784163", "IsEnable"));
            // The second game's option is false in games.json, so it gets no IsEnable value.
            Assert.Null(PluginFixture.Value(Games + "95324862-6f3f-47ab-a988-a97cae78416c", "IsEnable"));
        }

        [Fact]
        public void TransferCommand_EnablesAndDisablesCaptureForAGame()
        {
            string lol = Games + "95324862-6f3f-47ab-a988-a97cae784164";
            // Counter 9b is read first because the fixture is shared; the final check expects
            // exactly two more, one per command.
            int count = (int)PluginFixture.Value(@"\Component\Game_Summary\MiscellaneousData", "9b");
            // Command 10 03 followed by the ASCII bytes of "5426" enables capture for that game
            // id, and 10 04 with the same id disables it.
            f.Plugin.Transfer_Command(Cmd("10 03 35 34 32 36")); // "5426"
            Assert.Equal(1, PluginFixture.Value(lol, "IsEnable"));
            Assert.Contains("\"video_capture_game_id\":\"5426\",\"video_capture_game_enable\":true", PluginFixture.Input);
            lock (f.Sent) Assert.Contains(f.Sent, s => s.StartsWith("Base Module") && s.Contains("a97cae784164\",\"Icon\":null,\"Installed\":true,\"Option\":[true]"));
            f.Plugin.Transfer_Command(Cmd("10 04 35 34 32 36"));
            Assert.Equal(0, PluginFixture.Value(lol, "IsEnable"));
            Assert.Contains("\"video_capture_game_id\":\"5426\",\"video_capture_game_enable\":false", PluginFixture.Input);
            Assert.Equal(count + 2, PluginFixture.Value(@"\Component\Game_Summary\MiscellaneousData", "9b"));
        }

        [Fact]
        public void TransferCommand_HotkeyHudAndStorageSettings()
        {
            f.Plugin.Transfer_Command(Cmd("11 01 01"));
            Assert.Contains("HOTKEYS_REPLAY_CAPTURE", PluginFixture.Input);
            f.Plugin.Transfer_Command(Cmd("14 01 02"));
            Assert.Contains("\"messageType\":\"VIDEO_REPLAY_HUD_ENABLE\"", PluginFixture.Input);
            Assert.Equal(0, PluginFixture.Value(@"\Component\Game_Summary\Settings\Capture", "IsEnableHUDwindow"));
            // The last byte, 0x20, is the size: the test expects FolderSize 32 with mode Auto from
            // 12 01 01.
            f.Plugin.Transfer_Command(Cmd("12 01 01 20"));
            Assert.Equal("Auto", PluginFixture.Value(@"\Component\Game_Summary\Settings\Storage", "ManageMode"));
            Assert.Equal(32, PluginFixture.Value(@"\Component\Game_Summary\Settings\Storage", "FolderSize"));
            // 12 03 10 sets only the folder size, and 0x10 gives 16 both in Input and in the
            // registry.
            f.Plugin.Transfer_Command(Cmd("12 03 10"));
            Assert.Contains("\"video_folder_size\":16", PluginFixture.Input);
            Assert.Equal(16, PluginFixture.Value(@"\Component\Game_Summary\Settings\Storage", "FolderSize"));
            f.Plugin.Transfer_Command(Cmd("12 01 02"));
            Assert.Equal("Manual", PluginFixture.Value(@"\Component\Game_Summary\Settings\Storage", "ManageMode"));
        }

        [Fact]
        public void TransferCommand_PassesVideoMessagesToServiceInput()
        {
            string msg = "{\"messageType\":\"DELETE_VIDEO\",\"path\":\"a.mp4\"}";
            f.Plugin.Transfer_Command(Encoding.UTF8.GetBytes(msg));
            Assert.Equal(msg, PluginFixture.Input);
            string other = "{\"messageType\":\"SOMETHING_ELSE\"}";
            f.Plugin.Transfer_Command(Encoding.UTF8.GetBytes(other));
            // A message type the plug-in does not pass on leaves Input holding the DELETE_VIDEO
            // message.
            Assert.Equal(msg, PluginFixture.Input);
        }

        [Fact]
        public void Watchers_ResyncGamesAndCountMatches()
        {
            PluginFixture.WriteGames(f.Dir, true);
            // The test expects a new GUID in Base Module GameData Settings to make the plug-in
            // reread games.json, which now enables the second game.
            PluginFixture.SetValue(@"\Component\Base Module\GameData", "Settings", Guid.NewGuid().ToString());
            Assert.True(WaitFor(() => 1.Equals(PluginFixture.Value(Games + "95324862-6f3f-47ab-a988-a97cae78416c", "IsEnable"))));

            // the service's match update comes from another process, after the plug-in has taken a command
            f.Plugin.Transfer_Command(Cmd("11 01 01"));
            // Counter 9a is read after the command and before the outside write, so exactly one
            // increment is expected.
            int count = (int)PluginFixture.Value(@"\Component\Game_Summary\MiscellaneousData", "9a");
            PluginFixture.Run("csharp", "-e", "Microsoft.Win32.Registry.SetValue(@\"HKEY_LOCAL_MACHINE\\" + PluginFixture.Service + "\", \"OutputCollectionUpdate\", \"update-match_" + Guid.NewGuid() + "\");");
            Assert.True(WaitFor(() => (count + 1).Equals(PluginFixture.Value(@"\Component\Game_Summary\MiscellaneousData", "9a"))));
        }
    }
}
