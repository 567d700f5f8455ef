/*
 * Pairs the Hue class with two test bridges on loopback and checks what it records for each bridge
 * and which light states reach each one. The bridges' second argument is their light count, two
 * and three, and Register numbers the lights across both bridges in pairing order. bridge1 also
 * answers discovery queries on port 15354. Each test starts from a fresh instance, with both
 * bridges listed but not yet paired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using API_PhilipsHue;
using HueStandIn;
using Tmds.MDns;
using Xunit;

namespace Tests
{
    // Two bridges on loopback and the library as 005 holds it, with their addresses given as 005
    // restores them.
    public class HueTests : IDisposable
    {
        readonly HueBridge bridge1 = new HueBridge(18081, 2, 15354), bridge2 = new HueBridge(18082, 3);
        readonly Hue hue = new Hue();

        public HueTests()
        {
            hue.dicHueInfos.Add("b1", new HueInfo { id = "b1", ipaddress_v4 = "127.0.0.1", port = "18081" });
            hue.dicHueInfos.Add("b2", new HueInfo { id = "b2", ipaddress_v4 = "127.0.0.1", port = "18082" });
        }

        public void Dispose()
        {
            hue.SetClear();
            bridge1.Dispose();
            bridge2.Dispose();
        }

        void PairBoth()
        {
            bridge1.LinkButton = bridge2.LinkButton = true;
            // b1 is registered first, so its two lights take indices 0 and 1 and b2's three take 2
            // to 4.
            Assert.True(hue.Register("b1"));
            Assert.True(hue.Register("b2"));
        }

        static bool WaitFor(Func<bool> condition) => BrideTiaTests.WaitFor(condition);

        [Fact]
        public void Discover_FindsTheBridgeThroughMdns()
        {
            // QueryEndPoint is static: the query goes to bridge1's responder on loopback instead
            // of the network, and each discovery test sets it before use.
            ServiceBrowser.QueryEndPoint = new IPEndPoint(IPAddress.Loopback, 15354);
            var found = new Hue();
            found.Discover();
            Assert.True(WaitFor(() => found.dicHueInfos.ContainsKey(bridge1.Id)));
            Assert.Equal("127.0.0.1", found.dicHueInfos[bridge1.Id].ipaddress_v4);
            Assert.Equal("18081", found.dicHueInfos[bridge1.Id].port);
            found.bCancelDiscover = true;
        }

        [Fact]
        public void Register_NeedsTheLinkButton_AndNumbersAllLights()
        {
            hue.dicHueInfos.Add("absent", new HueInfo { id = "absent", ipaddress_v4 = "127.0.0.1", port = "18089" });
            // No bridge listens on 18089, so the call fails and the info is marked unavailable.
            Assert.False(hue.Register("absent"));
            Assert.False(hue.dicHueInfos["absent"].available);
            hue.RemoveInfos("absent");

            // The link button is still off: the bridge answers but refuses, so Register fails
            // while the info stays available.
            Assert.False(hue.Register("b1"));
            Assert.True(hue.dicHueInfos["b1"].available);
            PairBoth();
            Assert.Equal(bridge1.Username, hue.dicHueInfos["b1"].username);
            Assert.Equal(new List<int> { 0, 1 }, hue.dicHueInfos["b1"].lights_index);
            Assert.Equal(new List<int> { 2, 3, 4 }, hue.dicHueInfos["b2"].lights_index);
        }

        [Fact]
        public void SetColor_AndAFlash_ArriveAsLightStates()
        {
            PairBoth();
            hue.SetColor(new RGBColor(255, 0, 0));
            // Light 3 of b2 is global index 4, the last light. Its state can arrive after SetColor
            // returns, hence the wait.
            Assert.True(WaitFor(() => bridge2.LastState("3") != null));
            var red = bridge2.LastState("3");
            Assert.Equal(true, red["on"]);
            // Pure red maps to hue 0, with saturation and brightness both at 254.
            Assert.Equal(0, red["hue"]);
            Assert.Equal(254, red["sat"]);
            Assert.Equal(254, red["bri"]);

            // one light, by its place in the list: the first light of the second bridge
            hue.SetFlash(new RGBColor(0, 0, 255), 3, 2);
            // This counts SetColor's state plus at least two from the flash. The sleep lets the
            // rest arrive before Skip(1) drops the SetColor state.
            Assert.True(WaitFor(() => bridge2.States["1"].Count >= 3));
            Thread.Sleep(300);
            var flash = bridge2.States["1"].Skip(1).ToList();
            // Blue lies at 240 of 360 degrees: 65535 × 240 / 360 = 43690.
            Assert.Equal(43690, flash[0]["hue"]);
            Assert.Equal(false, flash[1]["on"]);
            // Light 2 of that bridge kept only SetColor's state, so the flash went to one light
            // alone.
            Assert.Single(bridge2.States["2"]);
        }

        [Fact]
        public void RemoveInfos_ForgetsTheBridgeAndRenumbers()
        {
            PairBoth();
            hue.RemoveInfos("b1");
            Assert.False(hue.dicHueInfos.ContainsKey("b1"));
            // With b1's two lights gone, b2's lights are numbered again from 0.
            Assert.Equal(new List<int> { 0, 1, 2 }, hue.dicHueInfos["b2"].lights_index);
            hue.SetColor(new RGBColor(0, 255, 0));
            Assert.True(WaitFor(() => bridge2.LastState("1") != null));
            Thread.Sleep(300);
            Assert.Null(bridge1.LastState("1"));
        }
    }
}
