using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using BrideTia;
using LightingSdk;
using Microsoft.Win32;
using Xunit;
using Service = BrideTia.BrideTia;

namespace Tests
{
    // The game-events service as the service host starts it (OnStart), with the lighting-SDK
    // stand-in on its port, and the registry mailbox of its default component.
    public class BrideTiaFixture : IDisposable
    {
        /// <summary>
        /// Registry key used as the service's mailbox: SetValue writes here and the tests read
        /// Input back from it.
        /// </summary>
        public const string ServiceKey = @"SOFTWARE\PELRAVEL\One Dragon Center\Component\Game_Summary\Service";
        /// <summary>
        /// Built with the default port, so the service's SDK calls reach it; one instance serves
        /// every test in the class.
        /// </summary>
        public readonly SdkServer Sdk = new SdkServer();
        readonly HostedService service = new HostedService();

        /// <summary>
        /// Subclass that only makes the service's protected OnStart and OnStop callable.
        /// </summary>
        public class HostedService : Service
        {
            public void Start() { OnStart(new string[0]); }
            public void Stop() { OnStop(); }
        }

        public BrideTiaFixture()
        {
            // IsRunning is written as 1 before OnStart; the plug-in test shows that this value
            // going to 0 closes the main loop.
            SetValue("IsRunning", 1, RegistryValueKind.DWord);
            service.Start();
        }

        public static void SetValue(string name, object value, RegistryValueKind kind = RegistryValueKind.String) =>
            PluginFixture.SetValue("", name, value, kind, ServiceKey);

        public void Dispose()
        {
            service.Stop();
            Sdk.Dispose();
        }
    }

    // A game-events client: a WebSocket on the service's port that collects the text frames it gets.
    public class GameEventsClient : IDisposable
    {
        readonly TcpClient tcp = new TcpClient();
        readonly NetworkStream stream;
        public readonly string Handshake;
        public readonly List<string> Messages = new List<string>();

        /// <summary>
        /// Reads the service's private static originAllowed by reflection, so the tests use the
        /// very origin the service accepts.
        /// </summary>
        public static string AllowedOrigin =>
            (string)typeof(OverwolfMainLoop).GetField("originAllowed", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        public GameEventsClient(string origin)
        {
            // Retries while the service's listener comes up: the filter passes a SocketException
            // only while i < 50, so after 51 failed attempts, about five seconds of 100 ms sleeps,
            // the exception reaches the test.
            for (int i = 0; !tcp.Connected; i++)
            {
                try { tcp.Connect(IPAddress.Loopback, 14630); }
                catch (SocketException) when (i < 50) { Thread.Sleep(100); }
            }
            stream = tcp.GetStream();
            byte[] request = Encoding.UTF8.GetBytes("GET / HTTP/1.1\r\nHost: localhost\r\nUpgrade: websocket\r\nConnection: Upgrade\r\n" +
                "Origin: " + origin + "\r\nSec-WebSocket-Key: dGhlIHNhbXBsZSBub25jZQ==\r\nSec-WebSocket-Version: 13\r\n\r\n");
            stream.Write(request, 0, request.Length);
            byte[] buffer = new byte[1024];
            // This timeout stays on the stream, so the reader thread also ends (its IOException is
            // caught) after five seconds without a frame.
            stream.ReadTimeout = 5000;
            // Handshake holds the text of this first read only, up to 1024 bytes; tests check just
            // its status line.
            Handshake = Encoding.UTF8.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length));
            new Thread(Read) { IsBackground = true }.Start();
        }

        void Read()
        {
            try
            {
                var reader = new BinaryReader(stream);
                while (true)
                {
                    // The first byte (FIN and opcode) is skipped, so every frame is read as text;
                    // server frames carry no mask, so the next byte is the length itself.
                    reader.ReadByte();
                    int length = reader.ReadByte();
                    // Length 126 means the real length follows as two big-endian bytes, e.g. 0x01
                    // 0x2C gives 300.
                    if (length == 126)
                        length = reader.ReadByte() << 8 | reader.ReadByte();
                    string text = Encoding.UTF8.GetString(reader.ReadBytes(length));
                    lock (Messages) Messages.Add(text);
                }
            }
            catch (Exception) { }
        }

        public void Send(string text) => Write(Frame(text));

        public static byte[] Frame(string text)
        {
            // Client frames must be masked; a fixed mask is enough here. 0x81 is FIN plus the text
            // opcode.
            byte[] payload = Encoding.UTF8.GetBytes(text), mask = { 1, 2, 3, 4 };
            var frame = new List<byte> { 0x81 };
            // Below 126 the length goes in one byte with the mask bit 0x80; longer payloads get
            // marker 126 and a 16-bit length, e.g. 200 bytes give 0xFE 0x00 0xC8.
            if (payload.Length < 126)
                frame.Add((byte)(0x80 | payload.Length));
            else
                frame.AddRange(new byte[] { 0x80 | 126, (byte)(payload.Length >> 8), (byte)payload.Length });
            frame.AddRange(mask);
            // Each payload byte is XORed with mask[i % 4], e.g. the fifth byte with 1.
            frame.AddRange(payload.Select((b, i) => (byte)(b ^ mask[i % 4])));
            return frame.ToArray();
        }

        public void Write(byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
            // The 300 ms pause keeps consecutive writes apart, which lets the split-frame test
            // deliver its two halves as separate reads.
            Thread.Sleep(300);
        }

        public bool Got(string part) => BrideTiaTests.WaitFor(() => { lock (Messages) return Messages.Any(m => m.Contains(part)); });

        public void Dispose() { tcp.Close(); Thread.Sleep(300); }
    }

    public class BrideTiaTests : IClassFixture<BrideTiaFixture>
    {
        readonly BrideTiaFixture f;

        public BrideTiaTests(BrideTiaFixture fixture) { f = fixture; }

        /// <summary>
        /// Checks up to 50 times, 100 ms apart, then returns one last evaluation, so a condition
        /// met late is still reported true.
        /// </summary>
        public static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 50 && !condition(); i++)
                Thread.Sleep(100);
            return condition();
        }

        [Fact]
        public void Handshake_AllowedOriginGetsSettings_OtherOriginGets401()
        {
            using (var client = new GameEventsClient(GameEventsClient.AllowedOrigin))
            {
                Assert.StartsWith("HTTP/1.1 101", client.Handshake);
                // Both messages arrive unasked, right after a handshake with the allowed origin.
                Assert.True(client.Got("\"messageType\":\"SUPPORTED_MODE\", \"supported_mode\":true"));
                Assert.True(client.Got("\"messageType\":\"VIDEO_REPLAY_HUD_ENABLE\""));
            }
            // Any other origin is refused at the handshake with status 401 and no WebSocket.
            using (var client = new GameEventsClient("http://example.invalid"))
                Assert.StartsWith("HTTP/1.1 401", client.Handshake);
        }

        [Fact]
        public void GameLaunch_RegistersWithSdk_EventTriggersEffect_CloseEndsIt()
        {
            using (var client = new GameEventsClient(GameEventsClient.AllowedOrigin))
            {
                client.Send("{\"messageType\":\"GAME_STATUS\",\"isRunning\":true,\"lastGameID\":21566}");
                Assert.True(WaitFor(() => f.Sdk.EffectsOf("Apex_Legend").Any(e => e.Kind == "start" && e.Name == "sta_lobby")));
                // A kill event becomes a trigger of sta_kill for that app.
                client.Send("{\"messageType\":\"GAME_EVENT\",\"key\":\"events.kill\",\"event\":\"1\"}");
                Assert.True(WaitFor(() => f.Sdk.EffectsOf("Apex_Legend").Any(e => e.Kind == "trigger" && e.Name == "sta_kill")));
                // isRunning false ends the game, which stops sta_lobby.
                client.Send("{\"messageType\":\"GAME_STATUS\",\"isRunning\":false,\"lastGameID\":21566}");
                Assert.True(WaitFor(() => f.Sdk.EffectsOf("Apex_Legend").Any(e => e.Kind == "stop" && e.Name == "sta_lobby")));
            }
        }

        // A frame that comes in two writes, and two frames in one write, are each read.
        [Fact]
        public void GameEvents_FramesSplitOrJoinedAreEachRead()
        {
            using (var client = new GameEventsClient(GameEventsClient.AllowedOrigin))
            {
                // Effects accumulate over the shared fixture, so the count before this test is
                // taken as the baseline.
                int starts = f.Sdk.EffectsOf("Apex_Legend").Count(e => e.Kind == "start");
                byte[] launch = GameEventsClient.Frame("{\"messageType\":\"GAME_STATUS\",\"isRunning\":true,\"lastGameID\":21566}");
                // The launch payload is 65 bytes, so its frame has a 2-byte header and a 4-byte
                // mask: these first 10 bytes end four bytes into the payload.
                client.Write(launch.Take(10).ToArray());
                client.Write(launch.Skip(10).ToArray());
                Assert.True(WaitFor(() => f.Sdk.EffectsOf("Apex_Legend").Count(e => e.Kind == "start") > starts));
                client.Write(GameEventsClient.Frame("{\"messageType\":\"GAME_EVENT\",\"key\":\"events.knockdown\",\"event\":\"1\"}")
                    .Concat(GameEventsClient.Frame("{\"messageType\":\"GAME_EVENT\",\"key\":\"events.death\",\"event\":\"1\"}")).ToArray());
                Assert.True(WaitFor(() => f.Sdk.EffectsOf("Apex_Legend").Any(e => e.Name == "sta_knockdown")));
                Assert.True(WaitFor(() => f.Sdk.EffectsOf("Apex_Legend").Any(e => e.Name == "sta_death")));
                // Ends the game so later tests start from a closed one.
                client.Send("{\"messageType\":\"GAME_STATUS\",\"isRunning\":false,\"lastGameID\":21566}");
            }
        }

        [Fact]
        public void MatchGameLink_MatchKeysStartAndStopLobby()
        {
            using (var client = new GameEventsClient(GameEventsClient.AllowedOrigin))
            {
                client.Send("{\"messageType\":\"GAME_STATUS\",\"isRunning\":true,\"lastGameID\":21640}");
                Assert.True(WaitFor(() => f.Sdk.EffectsOf("Valorant").Any(e => e.Kind == "start")));
                client.Send("{\"messageType\":\"GAME_EVENT\",\"key\":\"events.match_start\",\"event\":\"1\"}");
                Assert.True(WaitFor(() => f.Sdk.EffectsOf("Valorant").Any(e => e.Kind == "stop" && e.Name == "sta_lobby")));
                client.Send("{\"messageType\":\"GAME_EVENT\",\"key\":\"events.match_end\",\"event\":\"1\"}");
                // match_start stopped sta_lobby and match_end starts it again, so at least two
                // starts are recorded for this app.
                Assert.True(WaitFor(() => f.Sdk.EffectsOf("Valorant").Count(e => e.Kind == "start") >= 2));
                client.Send("{\"messageType\":\"GAME_STATUS\",\"isRunning\":false,\"lastGameID\":21640}");
            }
        }

        // The 002 plug-in, run by the plugin verb as another process, writes the service's mailbox.
        [Fact]
        public void PluginProcess_InputIsForwardedAndIsRunningClosesAndReopensTheMainLoop()
        {
            // root is the vendor key above the component; the plug-in is given it together with
            // the temp folder and the games file path.
            string root = BrideTiaFixture.ServiceKey.Replace(@"\Component\Game_Summary\Service", ""), dir = Path.GetTempPath(), games = Path.Combine(dir, "games.json");
            PluginFixture.WriteSupportList();
            PluginFixture.WriteGames(dir, false);
            // Mono rewrites a key's file in place, so a read in one process that meets a write in
            // another misses the values: each plug-in run waits until the service's own writes
            // (it clears Input twice) are done.
            Thread.Sleep(1000);
            using (var client = new GameEventsClient(GameEventsClient.AllowedOrigin))
            {
                // The plug-in runs as a separate mono process with board arguments and an extra
                // input argument; the service forwards the resulting message to the client and
                // empties Input.
                PluginFixture.Run("mono", PluginFixture.Examples, "plugin", root, dir, games, "PELRAVEL", "MS-7C02", "1.0", "11 01 01");
                Assert.True(client.Got("\"messageType\":\"HOTKEYS_REPLAY_CAPTURE\""));
                Assert.True(WaitFor(() => "".Equals(PluginFixture.Value("", "Input", BrideTiaFixture.ServiceKey))));

                // a board that the support list does not name: the plug-in sets IsRunning to 0
                Thread.Sleep(1000);
                // Version 2.0 is the board the support list does not name; once IsRunning drops to
                // 0 the service releases its WebSocket port, checked by binding a listener on it.
                PluginFixture.Run("mono", PluginFixture.Examples, "plugin", root, dir, games, "PELRAVEL", "MS-7C02", "2.0");
                Assert.True(WaitFor(() =>
                {
                    try { var l = new TcpListener(IPAddress.Loopback, 14630); l.Start(); l.Stop(); return true; }
                    catch (SocketException) { return false; }
                }));
            }
            // A run with the listed version reopens the main loop, shown by a fresh handshake
            // succeeding.
            PluginFixture.Run("mono", PluginFixture.Examples, "plugin", root, dir, games, "PELRAVEL", "MS-7C02", "1.0");
            using (var client = new GameEventsClient(GameEventsClient.AllowedOrigin))
                Assert.StartsWith("HTTP/1.1 101", client.Handshake);
        }

        [Fact]
        public void Input_ForwardsVideoMessagesAndDeletesARecordedVideo()
        {
            // An empty temp file serves as the recorded video that DELETE_VIDEO must remove.
            string video = Path.GetTempFileName();
            using (var client = new GameEventsClient(GameEventsClient.AllowedOrigin))
            {
                string enable = "{\"messageType\":\"VIDEO_SETTING_ENABLE\",\"video_capture_enable\":true,\"video_capture_game_id\":\"7314\",\"video_capture_game_enable\":true}";
                // The mailbox message is forwarded verbatim to the client, Input is then cleared,
                // and capture gets enabled for game 7314.
                BrideTiaFixture.SetValue("Input", enable);
                Assert.True(client.Got(enable));
                Assert.True(WaitFor(() => "".Equals(PluginFixture.Value("", "Input", BrideTiaFixture.ServiceKey))));
                Assert.True(WaitFor(() => OverwolfDefine.gameCaptureEnable["7314"]));

                client.Send("{\"messageType\":\"GAME_STATUS\",\"isRunning\":true,\"lastGameID\":7314}");
                client.Send("{\"messageType\":\"GAME_EVENT\",\"key\":\"match_info.game_mode\",\"event\":\"ranked\",\"time\":42}");
                // Backslashes are doubled so the temp path survives as a JSON string.
                client.Send("{\"messageType\":\"VIDEO\",\"gameInfo\":{\"classId\":7314},\"path\":\"" + video.Replace("\\", "\\\\") + "\",\"time\":43}");
                // Gives the service time to record the video before the delete request is written.
                Thread.Sleep(500);
                // match_id 42 and video_index 0 point at the clip sent above; the test passes once
                // its file is gone.
                BrideTiaFixture.SetValue("Input", "{\"messageType\":\"DELETE_VIDEO\",\"game_id\":\"7314\",\"match_id\":\"42\",\"video_index\":0}");
                Assert.True(WaitFor(() => !File.Exists(video)));
                client.Send("{\"messageType\":\"GAME_STATUS\",\"isRunning\":false,\"lastGameID\":7314}");
            }
        }

        // The saved clip history is read back whole, also with a clip in a folder that starts with
        // n (its backslash is escaped in the file).
        [Fact]
        public void SavedHistory_IsReadBackWithItsClipPaths()
        {
            string path = Log.sOverwolfVideoInfosProgramDataPath;
            // Any existing history file is kept here and written back afterwards.
            string saved = File.Exists(path) ? File.ReadAllText(path).TrimEnd() : null;
            // The C# literal yields C:\\Videos\\new.mp4 in the JSON, which must parse to
            // C:\Videos\new.mp4; read carelessly, the \n would turn into a line break.
            Log.DataWriter(path, "{\"7314\":{\"42\":{\"match_id\":\"42\",\"match_video_infos\":[{\"path\":\"C:\\\\Videos\\\\new.mp4\"}]}}}");
            try
            {
                // Constructing a new history object reads the saved file back.
                Assert.Equal(@"C:\Videos\new.mp4", new OverwolfObj().dOverwolfGameMatchList["7314"]["42"].match_video_infos[0].path);
            }
            finally
            {
                // Restores the earlier history, or removes the file if none existed.
                if (saved == null) File.Delete(path); else Log.DataWriter(path, saved);
            }
        }
    }
}
