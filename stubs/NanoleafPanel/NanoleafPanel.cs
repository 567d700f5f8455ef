// Stand-in for a Nanoleaf panel controller, served on loopback: the REST calls that 001 makes
// (new user, information and layout, state, effects with external control, the event stream),
// a UDP socket that keeps the last streaming frame it received, and an mDNS responder (MdnsResponder) for
// _nanoleafapi._tcp. Its model and panel layout come from a small JSON file (canvas.json,
// panels.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace NanoleafStandIn
{
    /// <summary>
    /// Imitates a panel controller's local interface on loopback. One background thread answers the
    /// HTTP pairing, info, state, effects and event-stream requests, and another keeps the last UDP
    /// frame received. The layout file fixes the model, which also picks the streaming port and the
    /// effects reply.
    /// </summary>
    public class NanoleafPanel : IDisposable
    {
        /// <summary>Light Panels tell the streaming port in their reply; later models take frames on this one.</summary>
        private const int StreamPortV2 = 60222;

        public readonly string Id = Guid.NewGuid().ToString("N").Substring(0, 12);
        public readonly string Token = Guid.NewGuid().ToString("N");
        /// <summary>Set while the controller's pairing button is held: only then is a new user given.</summary>
        public bool PairingMode;
        public int Brightness = 100;
        public byte[] LastFrame;

        readonly JavaScriptSerializer json = new JavaScriptSerializer();
        readonly Dictionary<string, object> layout;
        readonly HttpListener listener = new HttpListener();
        readonly UdpClient stream;
        readonly MdnsResponder mdns;
        readonly List<HttpListenerResponse> eventStreams = new List<HttpListenerResponse>();

        public NanoleafPanel(string layoutFile, int httpPort, int mdnsPort = 0)
        {
            layout = json.Deserialize<Dictionary<string, object>>(File.ReadAllText(layoutFile));
            listener.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
            listener.Start();
            stream = new UdpClient(new IPEndPoint(IPAddress.Loopback, Model == "NL22" ? 0 : StreamPortV2));
            Start(Serve);
            Start(ReceiveFrames);
            if (mdnsPort > 0)
                mdns = new MdnsResponder(mdnsPort, "_nanoleafapi._tcp", Id, httpPort, "id=" + Id, "md=" + Model);
        }

        public string Model => (string)layout["model"];

        static void Start(ThreadStart work) => new Thread(work) { IsBackground = true }.Start();

        void ReceiveFrames()
        {
            try
            {
                while (true)
                {
                    IPEndPoint remote = null;
                    LastFrame = stream.Receive(ref remote);
                }
            }
            catch (Exception) { }
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                try { Handle(ctx); }
                catch (Exception) { ctx.Response.Abort(); }
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
            string[] path = ctx.Request.Url.AbsolutePath.Trim('/').Split('/');  // api, v1, token|new, ...
            string method = ctx.Request.HttpMethod;
            if (path.Length == 3 && path[2] == "new" && method == "POST")
            {
                if (PairingMode)
                    Reply(ctx, 200, json.Serialize(new { auth_token = Token }));
                else
                    Reply(ctx, 403, "");
                return;
            }
            if (path.Length < 3 || path[2] != Token)
            {
                Reply(ctx, 401, "");
                return;
            }
            string what = path.Length > 3 ? path[3] : "";
            if (what == "" && method == "GET")
                Reply(ctx, 200, json.Serialize(new
                {
                    name = "Stand-in " + Model, serialNo = Id, manufacturer = "stand-in", firmwareVersion = "1.0.0", model = Model,
                    state = new { on = new { value = true }, brightness = new { value = Brightness, max = 100, min = 0 } },
                    effects = new { select = "*ExtControl*", effectsList = new string[0] },
                    panelLayout = new { layout = new { sideLength = layout["sideLength"], positionData = layout["positionData"] }, globalOrientation = new { value = 0, max = 360, min = 0 } }
                }));
            else if (what == "state" && method == "PUT")
            {
                var state = json.Deserialize<Dictionary<string, Dictionary<string, object>>>(body);
                // Only brightness is applied here; fields such as on, hue or sat are accepted with
                // 204 and ignored, whereas the real controller changes them.
                if (state.ContainsKey("brightness"))
                    Brightness = Convert.ToInt32(state["brightness"]["value"]);
                Reply(ctx, 204, "");
            }
            else if (what == "effects" && method == "PUT")
            {
                // The request body is never read, so any effects PUT counts as a switch to
                // external control; the real controller acts on the command it is sent.
                if (Model == "NL22")
                    Reply(ctx, 200, json.Serialize(new { streamControlIpAddr = "127.0.0.1", streamControlPort = ((IPEndPoint)stream.Client.LocalEndPoint).Port.ToString(), streamControlProtocol = "udp" }));
                else
                    Reply(ctx, 204, "");
            }
            else if (what == "events" && method == "GET")
            {
                ctx.Response.SendChunked = true;
                ctx.Response.ContentType = "text/event-stream";
                ctx.Response.OutputStream.Flush();
                // The stream is held open but never written to, so no events ever arrive, unlike
                // the real controller, which pushes state changes.
                lock (eventStreams) eventStreams.Add(ctx.Response);
            }
            else
                Reply(ctx, 404, "");
        }

        static void Reply(HttpListenerContext ctx, int status, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        public void Dispose()
        {
            listener.Close();
            stream.Close();
            mdns?.Dispose();
        }

        // NanoleafPanel.exe <layout file> <http port> [mdns port] [pair]: "pair" holds the pairing button
        static void Main(string[] args)
        {
            using (var panel = new NanoleafPanel(args[0], int.Parse(args[1]), args.Length > 2 && args[2] != "pair" ? int.Parse(args[2]) : 0))
            {
                panel.PairingMode = args.Contains("pair");
                Console.WriteLine("panel stand-in " + panel.Model + " on 127.0.0.1:" + args[1] + (panel.PairingMode ? ", pairing" : ""));
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
