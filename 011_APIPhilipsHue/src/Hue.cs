using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Tmds.MDns;

namespace API_PhilipsHue
{
    /// <summary>
    /// Hue lights through their bridges' REST API: discovery, pairing, the lights of every paired
    /// bridge as one list, and effects played on them as light states. An effect is a list of
    /// steps (a colour, its fade and how long it holds, in tenths of a second); a new effect
    /// ends the one before, and a looping one starts again after its interval (seconds).
    /// </summary>
    public class Hue : WebClient
    {
        public Dictionary<string, HueInfo> dicHueInfos = new Dictionary<string, HueInfo>();
        /// <summary>
        /// True when no discovery runs; set it to end the current one.
        /// </summary>
        public bool bCancelDiscover { get => serviceBrowser.Cancelled; set => serviceBrowser.Cancelled = value; }

        private static ServiceBrowser serviceBrowser = new ServiceBrowser();
        private static string serviceType = "_hue._tcp";
        private int iEffect = 0;

        private class Step
        {
            public RGBColor color;
            public int transition;
            public int hold;
        }

        public Hue()
        {
            serviceBrowser.ServiceAdded += ServiceBrowser_ServiceAdded;
        }

        /// <summary>
        /// Browses the network for bridges for up to 30 seconds, or until bCancelDiscover is set;
        /// each one found is added to dicHueInfos.
        /// </summary>
        public void Discover()
        {
            serviceBrowser.BrowseFor(serviceType, 30);
        }

        private void ServiceBrowser_ServiceAdded(object sender, ServiceAnnouncementEventArgs e)
        {
            string sId = e.Announcement.Txt.ContainsKey("bridgeid") ? e.Announcement.Txt["bridgeid"] : e.Announcement.Instance;
            IPAddress address = e.Announcement.Addresses.FirstOrDefault(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
            if (address == null)
            {
                return;
            }
            lock (dicHueInfos)
            {
                if (dicHueInfos.ContainsKey(sId) == false)
                {
                    dicHueInfos.Add(sId, new HueInfo() { id = sId });
                }
                dicHueInfos[sId].available = true;
                dicHueInfos[sId].name = e.Announcement.Instance;
                dicHueInfos[sId].ipaddress_v4 = address.ToString();
                dicHueInfos[sId].port = e.Announcement.Port.ToString();
            }
        }

        private static string Root(HueInfo info) => string.Format("http://{0}:{1}/api", info.ipaddress_v4, info.port);

        /// <summary>
        /// Pairs with a known bridge: asks it for a user when there is none (its link button must
        /// have been pressed), then reads its lights. False when the bridge is not reachable or
        /// its button was not pressed; available tells the first from the second.
        /// </summary>
        public bool Register(string _sSelectId)
        {
            if (_sSelectId == null || dicHueInfos.ContainsKey(_sSelectId) == false)
            {
                return false;
            }
            HueInfo info = dicHueInfos[_sSelectId];
            if (string.IsNullOrEmpty(info.username))
            {
                string sAnswer = WebRequestPost(Root(info), "{\"devicetype\":\"lighting_suite#pc\"}");
                info.available = sAnswer != "" && sAnswer != "Timeout";
                if (sAnswer.Contains("username") == false)
                {
                    return false;
                }
                info.username = JavaScriptDeserialize<List<Dictionary<string, Dictionary<string, string>>>>(sAnswer)[0]["success"]["username"];
            }
            UpdateAllLights(_sSelectId);
            return info.connection;
        }

        /// <summary>
        /// Reads a paired bridge's lights again and renumbers the lights of all bridges.
        /// </summary>
        public void UpdateAllLights(string _sSelectId)
        {
            if (_sSelectId != null && dicHueInfos.ContainsKey(_sSelectId))
            {
                HueInfo info = dicHueInfos[_sSelectId];
                string sLights = WebRequestGet(Root(info) + "/" + info.username + "/lights", 2000);
                info.available = sLights != "Timeout";
                info.connection = sLights.StartsWith("{");
                if (info.connection)
                {
                    info.lights_id = JavaScriptDeserialize<Dictionary<string, object>>(sLights).Keys.OrderBy(k => k.Length).ThenBy(k => k).ToList();
                    info.num_lights = info.lights_id.Count;
                    while (info.lights_side.Count < info.num_lights)
                    {
                        info.lights_side.Add(0);
                    }
                }
            }
            int iPlace = 0;
            foreach (HueInfo info in dicHueInfos.Values)
            {
                info.lights_index = Enumerable.Range(iPlace, info.connection ? info.num_lights : 0).ToList();
                iPlace += info.lights_index.Count;
            }
        }

        /// <summary>
        /// Forgets a bridge and renumbers the lights of the others.
        /// </summary>
        public void RemoveInfos(string _sSelectId)
        {
            lock (dicHueInfos)
            {
                dicHueInfos.Remove(_sSelectId);
            }
            UpdateAllLights(null);
        }

        /// <summary>
        /// Puts a bridge's light on the left (0) or right (1) of the screen.
        /// </summary>
        public void setLeftRightSide(string _sSelectId, int _iLightIndex, int _iSide)
        {
            if (_sSelectId != null && dicHueInfos.ContainsKey(_sSelectId) && _iLightIndex >= 0)
            {
                while (dicHueInfos[_sSelectId].lights_side.Count <= _iLightIndex)
                {
                    dicHueInfos[_sSelectId].lights_side.Add(0);
                }
                dicHueInfos[_sSelectId].lights_side[_iLightIndex] = _iSide;
            }
        }

        /// <param name="index">0 for every light, else the light's place in the list plus one</param>
        /// <param name="speed">tenths of a second to fade to the colour</param>
        public void SetColor(RGBColor color, int index = 0, int speed = 1, int type = 0, int loop = 0, int interval = 1)
        {
            Play(index, loop, interval, new Step { color = color, transition = Math.Max(speed - 1, 0), hold = Math.Max(speed, 1) });
        }

        /// <param name="speed">tenths of a second the colour stays on, and then off</param>
        public void SetFlash(RGBColor color, int index = 0, int speed = 1, int type = 0, int loop = 0, int interval = 1)
        {
            Play(index, loop, interval, Flash(color, speed), Flash(null, speed));
        }

        public void SetDoubleFlash(RGBColor color1, RGBColor color2, int index = 0, int speed1 = 1, int speed2 = 1, int type = 0, int loop = 0, int interval = 1)
        {
            Play(index, loop, interval, Flash(color1, speed1), Flash(null, speed1), Flash(color2, speed2), Flash(null, speed2));
        }

        /// <param name="breathtype">0: the first colour fades in and out; 1: the first colour fades into the second; otherwise the three colours fade one into the next</param>
        /// <param name="speed">tenths of a second for a whole breath of one colour</param>
        public void SetBreath(RGBColor color1, RGBColor color2, RGBColor color3, int index = 0, int breathtype = 0, int speed = 5, int loop = 0, int interval = 1)
        {
            int half = Math.Max(speed / 2, 1);
            RGBColor[] colors = breathtype == 0 ? new[] { color1, null } : breathtype == 1 ? new[] { color1, color2 } : new[] { color1, color2, color3 };
            Play(index, loop, interval, colors.Select(c => new Step { color = c, transition = half, hold = half }).ToArray());
        }

        /// <summary>
        /// Ends the effect that plays.
        /// </summary>
        public void SetClear()
        {
            Interlocked.Increment(ref iEffect);
        }

        private static Step Flash(RGBColor color, int speed) => new Step { color = color, transition = 0, hold = Math.Max(speed, 1) };

        private void Play(int index, int loop, int interval, params Step[] steps)
        {
            int iThis = Interlocked.Increment(ref iEffect);
            var lights = dicHueInfos.Values.Where(i => i.connection).SelectMany(i => i.lights_id.Select((light, n) => new { info = i, light, place = i.lights_index[n] }))
                .Where(l => index == 0 || l.place == index - 1).ToList();
            Task.Factory.StartNew(() =>
            {
                do
                {
                    foreach (Step step in steps)
                    {
                        if (iThis != iEffect)
                        {
                            return;
                        }
                        foreach (var l in lights)
                        {
                            WebRequestPut(Root(l.info) + "/" + l.info.username + "/lights/" + l.light + "/state", State(step));
                        }
                        Thread.Sleep(step.hold * 100);
                    }
                    if (loop == 1)
                    {
                        Thread.Sleep(Math.Max(interval, 0) * 1000);
                    }
                } while (loop == 1 && iThis == iEffect);
            });
        }

        /// <summary>
        /// A light state for a step: off for black, else the colour as hue, saturation and
        /// brightness on the bridge's scales.
        /// </summary>
        private static string State(Step step)
        {
            RGBColor c = step.color ?? new RGBColor(0, 0, 0);
            int max = Math.Max(c.r, Math.Max(c.g, c.b)), min = Math.Min(c.r, Math.Min(c.g, c.b));
            if (max == 0)
            {
                return "{\"on\":false,\"transitiontime\":" + step.transition + "}";
            }
            double hue = max == min ? 0 : max == c.r ? (c.g - c.b) / (double)(max - min) : max == c.g ? 2 + (c.b - c.r) / (double)(max - min) : 4 + (c.r - c.g) / (double)(max - min);
            return "{\"on\":true,\"bri\":" + Math.Max(1, max * 254 / 255) + ",\"hue\":" + (int)((hue + 6) % 6 * 65535 / 6) +
                ",\"sat\":" + (max - min) * 254 / max + ",\"transitiontime\":" + step.transition + "}";
        }
    }
}
