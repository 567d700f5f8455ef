/*
 * Runs the Nanoleaf class against two test panel controllers on loopback, checking pairing, the
 * streaming frames each controller receives, brightness, removal and discovery. NanoleafFixture is
 * made once and shared by every test in NanoleafTests, so its controllers stay paired from one
 * test to the next, and Pair may run again on one already paired. Tests that need an unpaired
 * controller, or one to remove, start a third controller on a port of its own and dispose of it in
 * finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using API_Nanoleaf;
using NanoleafStandIn;
using Tmds.MDns;
using Xunit;

namespace Tests
{
    // Two panel controllers on loopback (a Canvas and Light Panels), and the library as 005 holds
    // it: one Nanoleaf whose device infos are given an address, as 005 restores them.
    public class NanoleafFixture : IDisposable
    {
        /// <summary>
        /// Layout files are looked up beside the test binaries. canvas.json leads to four panels in
        /// the frames and panels.json to three.
        /// </summary>
        static string Layout(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
        /// <summary>
        /// Canvas also answers discovery queries on 15353, the endpoint the Discover test points
        /// at.
        /// </summary>
        public readonly NanoleafPanel Canvas = new NanoleafPanel(Layout("canvas.json"), 16021, 15353);
        public readonly NanoleafPanel Panels = new NanoleafPanel(Layout("panels.json"), 16022);
        public readonly Nanoleaf Nanoleaf = new Nanoleaf();

        public NanoleafFixture()
        {
            Nanoleaf.dicNanoleafInfos.Add(Canvas.Id, new NanoleafInfo { id = Canvas.Id, ipaddress_v4 = "127.0.0.1", port = "16021" });
            Nanoleaf.dicNanoleafInfos.Add(Panels.Id, new NanoleafInfo { id = Panels.Id, ipaddress_v4 = "127.0.0.1", port = "16022" });
        }

        public void Dispose()
        {
            // Walks a copy of the keys, since RemoveInfos takes entries out of the same
            // collection.
            foreach (string id in Nanoleaf.dicNanoleafInfos.Keys.ToArray())
                Nanoleaf.RemoveInfos(id);
            Canvas.Dispose();
            Panels.Dispose();
        }
    }

    public class NanoleafTests : IClassFixture<NanoleafFixture>
    {
        readonly NanoleafFixture f;

        public NanoleafTests(NanoleafFixture fixture) { f = fixture; }

        static bool WaitFor(Func<bool> condition) => BrideTiaTests.WaitFor(condition);

        void Pair(NanoleafPanel panel)
        {
            panel.PairingMode = true;
            Assert.True(f.Nanoleaf.Register(panel.Id));
        }

        [Fact]
        public void Register_PairsOnlyInPairingMode_AndTellsAnAbsentDevice()
        {
            var absent = new NanoleafInfo { id = "absent", ipaddress_v4 = "127.0.0.1", port = "16029" };
            f.Nanoleaf.dicNanoleafInfos.Add(absent.id, absent);
            // Nothing listens on 16029, so registration fails and the info is marked unavailable.
            Assert.False(f.Nanoleaf.Register(absent.id));
            Assert.False(absent.available);
            f.Nanoleaf.RemoveInfos(absent.id);

            // a panel of its own, which no other test has paired
            var panel = new NanoleafPanel(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "panels.json"), 16024);
            try
            {
                f.Nanoleaf.dicNanoleafInfos.Add(panel.Id, new NanoleafInfo { id = panel.Id, ipaddress_v4 = "127.0.0.1", port = "16024" });
                panel.PairingMode = false;
                // The controller is reachable but not in pairing mode: Register fails and the info
                // stays available.
                Assert.False(f.Nanoleaf.Register(panel.Id));
                Assert.True(f.Nanoleaf.dicNanoleafInfos[panel.Id].available);
                Pair(panel);
                Assert.Equal(panel.Token, f.Nanoleaf.dicNanoleafInfos[panel.Id].user_token);
                Assert.Equal(3, f.Nanoleaf.dicNanoleafInfos[panel.Id].num_lights);
                Assert.Equal("v1", f.Nanoleaf.dicNanoleafObjs[panel.Id].ext_api_version);
            }
            finally
            {
                // Runs even when an assert fails, so the shared Nanoleaf keeps no entry for this
                // controller and the controller is disposed.
                f.Nanoleaf.RemoveInfos(panel.Id);
                panel.Dispose();
            }
        }

        [Fact]
        public void SetColor_ReachesCanvasAndPanelsAsTheirStreamingFrames()
        {
            Pair(f.Canvas);
            Pair(f.Panels);
            f.Nanoleaf.SetColor(new RGBColor(10, 20, 30));
            // The canvas frame is a two-byte count of 4, then 8 bytes a panel (a two-byte id from
            // 11 to 14, the colour, then 0, 0, 1): 2 + 4 × 8 = 34 bytes.
            byte[] canvasFrame = { 0, 4, 0, 11, 10, 20, 30, 0, 0, 1, 0, 12, 10, 20, 30, 0, 0, 1, 0, 13, 10, 20, 30, 0, 0, 1, 0, 14, 10, 20, 30, 0, 0, 1 };
            // The panels frame is a one-byte count of 3, then 7 bytes a panel (id 21 to 23, 1, the
            // colour, 0, 1): 1 + 3 × 7 = 22 bytes.
            byte[] panelsFrame = { 3, 21, 1, 10, 20, 30, 0, 1, 22, 1, 10, 20, 30, 0, 1, 23, 1, 10, 20, 30, 0, 1 };
            // Polled, since a frame may reach the controller after SetColor returns.
            Assert.True(WaitFor(() => f.Canvas.LastFrame != null && f.Canvas.LastFrame.SequenceEqual(canvasFrame)));
            Assert.True(WaitFor(() => f.Panels.LastFrame != null && f.Panels.LastFrame.SequenceEqual(panelsFrame)));
        }

        [Fact]
        public void ZoneColors_ReachTheCanvasByItsZones()
        {
            Pair(f.Canvas);
            // 13 zones: bytes 5-7 the shared colour, then 3 bytes a zone from byte 9
            byte[] data = new byte[9 + 13 * 3];
            // Byte 8 holds the zone count. Each zone's first byte gets 100 plus its number, so
            // zone 8 reads 108.
            data[8] = 13;
            for (int zone = 0; zone < 13; zone++)
                data[9 + zone * 3] = (byte)(zone + 100);
            f.Nanoleaf.setDynamicLight(data);
            // the 2x2 canvas: panel 11 at the lower left is zone 8, 12 lower right 11, 13 upper left 0, 14 upper right 3
            Assert.True(WaitFor(() => f.Canvas.LastFrame != null && f.Canvas.LastFrame.Length == 34
                && f.Canvas.LastFrame[4] == 108 && f.Canvas.LastFrame[12] == 111 && f.Canvas.LastFrame[20] == 100 && f.Canvas.LastFrame[28] == 103));
        }

        [Fact]
        public void SetBrightness_GoesToEveryPairedDevice()
        {
            Pair(f.Canvas);
            f.Nanoleaf.SetBrightness(40);
            // Checked at once, with no wait: the brightness has reached the canvas by the time
            // SetBrightness returns.
            Assert.Equal(40, f.Canvas.Brightness);
        }

        [Fact]
        public void RemoveInfos_ForgetsTheDeviceAndStopsItsFrames()
        {
            var panel = new NanoleafPanel(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "panels.json"), 16023);
            try
            {
                f.Nanoleaf.dicNanoleafInfos.Add(panel.Id, new NanoleafInfo { id = panel.Id, ipaddress_v4 = "127.0.0.1", port = "16023" });
                Pair(panel);
                f.Nanoleaf.RemoveInfos(panel.Id);
                Assert.False(f.Nanoleaf.dicNanoleafInfos.ContainsKey(panel.Id));
                Assert.False(f.Nanoleaf.dicNanoleafObjs.ContainsKey(panel.Id));
                // This sleep lets any frames already on their way arrive before LastFrame is
                // cleared. The later sleep gives a new frame time to arrive if one were sent.
                Thread.Sleep(500);
                panel.LastFrame = null;
                f.Nanoleaf.SetColor(new RGBColor(1, 2, 3));
                Thread.Sleep(1000);
                Assert.Null(panel.LastFrame);
            }
            finally { panel.Dispose(); }
        }

        [Fact]
        public void Discover_FindsThePanelThroughMdns()
        {
            // Sends the query to the Canvas responder on loopback. The setting is static and stays
            // in place for later tests.
            ServiceBrowser.QueryEndPoint = new IPEndPoint(IPAddress.Loopback, 15353);
            var nanoleaf = new Nanoleaf();
            nanoleaf.Discover();
            Assert.True(WaitFor(() => nanoleaf.dicNanoleafInfos.ContainsKey(f.Canvas.Id)));
            NanoleafInfo found = nanoleaf.dicNanoleafInfos[f.Canvas.Id];
            Assert.Equal("127.0.0.1", found.ipaddress_v4);
            Assert.Equal("16021", found.port);
            Assert.Equal("NL29", found.model);
            nanoleaf.bCancelDiscover = true;
        }
    }
}
