using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Tmds.MDns;

namespace API_Nanoleaf
{
    public partial class Nanoleaf : WebClient
    {
        /// <summary>
        /// Paired devices, keyed by device id: their configuration, frame tables and streaming
        /// socket.
        /// </summary>
        public Dictionary<string, NanoleafObj> dicNanoleafObjs = new Dictionary<string, NanoleafObj>();
        /// <summary>
        /// Known devices, keyed by device id: found by Discover or restored by the caller, with
        /// their address, token and drawing placement.
        /// </summary>
        public Dictionary<string, NanoleafInfo> dicNanoleafInfos = new Dictionary<string, NanoleafInfo>();
        /// <summary>
        /// True when no discovery runs; set it to end the current one.
        /// </summary>
        public bool bCancelDiscover { get => serviceBrowser.Cancelled; set => serviceBrowser.Cancelled = value; }

        /// <summary>
        /// The drawing canvas shared by all paired devices, [row][column]; every panel paints the
        /// cell at its x_index, y_index.
        /// </summary>
        private Color[][] PositionCanvasArray = new Color[0][];
        private int iPositionCanvasArry_X = 0;
        private int iPositionCanvasArry_Y = 0;
        /// <summary>
        /// The canvas cells grouped in rings around its centre, for the ring animations.
        /// </summary>
        private List<List<System.Windows.Point>> ListCirclePoint = new List<List<System.Windows.Point>>();
        /// <summary>
        /// The canvas cell of the last panel that was tapped.
        /// </summary>
        private System.Windows.Point pTouchTap = new System.Windows.Point(0, 0);

        public Nanoleaf()
        {
            serviceBrowser.ServiceAdded += ServiceBrowser_ServiceAdded;
        }

        /// <summary>
        /// Browses the network for devices for up to 30 seconds, or until bCancelDiscover is set;
        /// each one found is added to dicNanoleafInfos.
        /// </summary>
        public void Discover()
        {
            serviceBrowser.BrowseFor(serviceType, 30);
        }

        private void ServiceBrowser_ServiceAdded(object sender, ServiceAnnouncementEventArgs e)
        {
            ServiceAnnouncement announcement = e.Announcement;
            string sId = announcement.Txt.ContainsKey("id") ? announcement.Txt["id"] : announcement.Instance;
            IPAddress address = announcement.Addresses.FirstOrDefault(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
            if (address == null)
            {
                return;
            }
            lock (dicNanoleafInfos)
            {
                if (dicNanoleafInfos.ContainsKey(sId) == false)
                {
                    dicNanoleafInfos.Add(sId, new NanoleafInfo() { id = sId });
                }
                NanoleafInfo info = dicNanoleafInfos[sId];
                info.available = true;
                info.instance = announcement.Instance;
                info.host_name = announcement.Hostname;
                info.ipaddress_v4 = address.ToString();
                info.port = announcement.Port.ToString();
                if (announcement.Txt.ContainsKey("md"))
                {
                    info.model = announcement.Txt["md"];
                }
                if (announcement.Txt.ContainsKey("srcvers"))
                {
                    info.fw_version = announcement.Txt["srcvers"];
                }
            }
        }

        /// <summary>
        /// Pairs with a known device: asks it for a user token (the device must be in pairing
        /// mode) when there is none, reads its information and layout, puts its panels on the
        /// canvas and starts streaming to it. False when the device is not reachable, not in
        /// pairing mode or refuses the token; available tells the first from the others.
        /// </summary>
        public bool Register(string _sSelectId)
        {
            if (_sSelectId == null || dicNanoleafInfos.ContainsKey(_sSelectId) == false)
            {
                return false;
            }
            NanoleafInfo info = dicNanoleafInfos[_sSelectId];
            string sRoot = string.Format("http://{0}:{1}/api/v1/", info.ipaddress_v4, info.port);

            if (string.IsNullOrEmpty(info.user_token))
            {
                string sUser = WebRequestPost(sRoot + "new", "");
                if (sUser.Contains("auth_token") == false)
                {
                    info.available = WebRequestGet(sRoot, 1000) != "Timeout";
                    return false;
                }
                info.user_token = JavaScriptDeserialize<NanoleafUser>(sUser).auth_token;
            }

            string sConfig = WebRequestGet(sRoot + info.user_token + "/", 2000);
            if (sConfig.Contains("panelLayout") == false)
            {
                info.available = sConfig != "Timeout";
                if (sConfig == "Unauthorized")
                {
                    info.user_token = "";
                }
                return false;
            }

            NanoleafConfig configs = JavaScriptDeserialize<NanoleafConfig>(sConfig);
            foreach (NanoleafPosition position in configs.panelLayout.layout.positionData)
            {
                position.id = _sSelectId;
            }
            info.available = true;
            info.connection = true;
            info.model = configs.model;
            info.fw_version = configs.firmwareVersion;
            info.num_lights = configs.panelLayout.layout.positionData.Count;
            // Light Panels take the first streaming format; Canvas and later devices the second.
            info.ext_api_version = configs.model == "NL22" ? "v1" : "v2";

            lock (animationlocker)
            {
                if (dicNanoleafObjs.ContainsKey(_sSelectId) == false)
                {
                    dicNanoleafObjs.Add(_sSelectId, new NanoleafObj() { id = _sSelectId });
                }
                dicNanoleafObjs[_sSelectId].ext_api_version = info.ext_api_version;
                dicNanoleafObjs[_sSelectId].configs = configs;
            }
            UpdateAllLights(_sSelectId);

            if (setExternalControl(_sSelectId))
            {
                // A device paired again keeps its running loops.
                if (dicNanoleafObjs[_sSelectId].ExternalControlLoop == null || dicNanoleafObjs[_sSelectId].ExternalControlLoop.IsCompleted)
                {
                    setExternalControlLoop(_sSelectId);
                }
                if (dicNanoleafObjs[_sSelectId].RegisteringHTTPEventLoop == null || dicNanoleafObjs[_sSelectId].RegisteringHTTPEventLoop.IsCompleted)
                {
                    RegisteringHTTPEvent(_sSelectId);
                }
            }
            return true;
        }

        /// <summary>
        /// Forgets a device: ends its streaming and event loops and takes its panels off the
        /// canvas.
        /// </summary>
        public void RemoveInfos(string _sSelectId)
        {
            lock (animationlocker)
            {
                if (dicNanoleafObjs.ContainsKey(_sSelectId))
                {
                    dicNanoleafObjs[_sSelectId].isCancelExternalControlLoop = true;
                    dicNanoleafObjs[_sSelectId].isCancelRegisteringHTTPEventLoop = true;
                    dicNanoleafObjs.Remove(_sSelectId);
                }
                lock (dicNanoleafInfos)
                {
                    dicNanoleafInfos.Remove(_sSelectId);
                }
            }
            UpdateAllLights(_sSelectId);
        }

        /// <summary>
        /// Moves a device's panels on the canvas by whole cells.
        /// </summary>
        public void setControllerOffset(string _sSelectId, int _x_offset, int _y_offset)
        {
            if (_sSelectId != null && dicNanoleafInfos.ContainsKey(_sSelectId))
            {
                dicNanoleafInfos[_sSelectId].x_offset = _x_offset;
                dicNanoleafInfos[_sSelectId].y_offset = _y_offset;
                UpdateAllLights(_sSelectId);
            }
        }

        /// <summary>
        /// Lays the panels of every paired device on the canvas: each layout is turned by its
        /// device's degrees around its centre, one panel side makes one cell, and the device's
        /// offsets move it by whole cells. Rows run downwards, so a higher panel gets a lower
        /// row. Then the canvas, its rings and the zone maps are built again.
        /// </summary>
        private void UpdateAllLights(string _sSelectId)
        {
            lock (animationlocker)
            {
                var placed = new List<Tuple<NanoleafPosition, double, double>>();
                foreach (NanoleafObj nanoleafObj in dicNanoleafObjs.Values)
                {
                    List<NanoleafPosition> positions = nanoleafObj.configs.panelLayout.layout.positionData;
                    if (dicNanoleafInfos.ContainsKey(nanoleafObj.id) == false || positions.Count == 0)
                    {
                        continue;
                    }
                    NanoleafInfo info = dicNanoleafInfos[nanoleafObj.id];
                    double side = Math.Max(1, nanoleafObj.configs.panelLayout.layout.sideLength);
                    double centerX = positions.Average(p => p.x), centerY = positions.Average(p => p.y);
                    double radians = info.degrees * Math.PI / 180;
                    foreach (NanoleafPosition position in positions)
                    {
                        double x = (position.x - centerX) * Math.Cos(radians) - (position.y - centerY) * Math.Sin(radians) + centerX;
                        double y = (position.x - centerX) * Math.Sin(radians) + (position.y - centerY) * Math.Cos(radians) + centerY;
                        placed.Add(Tuple.Create(position, x / side + info.x_offset, y / side - info.y_offset));
                    }
                }

                iPositionCanvasArry_X = 0;
                iPositionCanvasArry_Y = 0;
                if (placed.Count > 0)
                {
                    double minX = placed.Min(p => p.Item2), maxY = placed.Max(p => p.Item3);
                    foreach (var p in placed)
                    {
                        p.Item1.x_index = Convert.ToInt32(Math.Round(p.Item2 - minX));
                        p.Item1.y_index = Convert.ToInt32(Math.Round(maxY - p.Item3));
                        iPositionCanvasArry_X = Math.Max(iPositionCanvasArry_X, p.Item1.x_index + 1);
                        iPositionCanvasArry_Y = Math.Max(iPositionCanvasArry_Y, p.Item1.y_index + 1);
                    }
                }
                PositionCanvasArray = Enumerable.Range(0, iPositionCanvasArry_Y).Select(i => Enumerable.Repeat(Color.Black, iPositionCanvasArry_X).ToArray()).ToArray();
                ListCirclePoint = CircleOperation(new System.Windows.Point((iPositionCanvasArry_X - 1) / 2.0, (iPositionCanvasArry_Y - 1) / 2.0));

                dicNanoleafCanvasExternalMapping13Zone.Clear();
                dicNanoleafCanvasExternalMapping16Zone.Clear();
                dicNanoleafPanelExternalMapping13Zone.Clear();
                dicNanoleafPanelExternalMapping16Zone.Clear();
                foreach (NanoleafObj nanoleafObj in dicNanoleafObjs.Values)
                {
                    if (nanoleafObj.ext_api_version == "v2")
                    {
                        AnalysisCanvasZone(nanoleafObj.configs.panelLayout.layout.positionData);
                    }
                    else
                    {
                        AnalysisPanelZone(nanoleafObj.configs.panelLayout.layout.positionData);
                    }
                }
            }
        }
    }
}
