// Stand-in for a Philips Hue bridge, served on loopback: create user (only after its link button
// was pressed), list lights, and take light states, keeping every state each light was sent; with
// an mDNS port, it answers _hue._tcp queries there (the panel stand-in's MdnsResponder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using NanoleafStandIn;

namespace HueStandIn
{
    public class HueBridge : IDisposable
    {
        public readonly string Id = Guid.NewGuid().ToString("N").Substring(0, 16);
        /// <summary>
        /// Every successful create-user call returns this one username, where a real Hue bridge
        /// makes a new username for each call.
        /// </summary>
        public readonly string Username = Guid.NewGuid().ToString("N");
        /// <summary>Set by pressing the bridge's link button: only then is a new user given.</summary>
        public bool LinkButton;
        /// <summary>Light id -> the states it was sent, oldest first.</summary>
        public readonly Dictionary<string, List<Dictionary<string, object>>> States = new Dictionary<string, List<Dictionary<string, object>>>();

        readonly JavaScriptSerializer json = new JavaScriptSerializer();
        readonly HttpListener listener = new HttpListener();
        readonly MdnsResponder mdns;

        public HueBridge(int port, int lights, int mdnsPort = 0)
        {
            for (int i = 1; i <= lights; i++)
                States[i.ToString()] = new List<Dictionary<string, object>>();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            if (mdnsPort > 0)
                mdns = new MdnsResponder(mdnsPort, "_hue._tcp", Id, port, "bridgeid=" + Id);
        }

        /// <summary>The last state a light was sent, or null.</summary>
        public Dictionary<string, object> LastState(string light)
        {
            lock (States) return States[light].LastOrDefault();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                string[] path = ctx.Request.Url.AbsolutePath.Trim('/').Split('/');  // api, user, lights, id, state
                string reply;
                lock (States)
                    reply = Handle(ctx.Request.HttpMethod, path, body);
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        string Handle(string method, string[] path, string body)
        {
            // Once set, LinkButton stays on until cleared, so users keep being created, where a
            // real bridge accepts new users only for about 30 seconds after its button is pressed.
            if (path.Length == 1 && method == "POST")
                return LinkButton
                    ? json.Serialize(new[] { new { success = new { username = Username } } })
                    : json.Serialize(new[] { new { error = new { type = 101, address = "", description = "link button not pressed" } } });
            if (path.Length < 3 || path[1] != Username)
                return json.Serialize(new[] { new { error = new { type = 1, address = "/", description = "unauthorized user" } } });
            if (path.Length == 3 && path[2] == "lights" && method == "GET")
                return json.Serialize(States.ToDictionary(l => l.Key, l => new { name = "Stand-in light " + l.Key, type = "Extended color light", state = LastStateOf(l.Key) }));
            if (path.Length == 5 && path[2] == "lights" && path[4] == "state" && method == "PUT" && States.ContainsKey(path[3]))
            {
                var state = json.Deserialize<Dictionary<string, object>>(body);
                States[path[3]].Add(state);
                return json.Serialize(state.Select(kv => new { success = new Dictionary<string, object> { { "/lights/" + path[3] + "/state/" + kv.Key, kv.Value } } }));
            }
            return json.Serialize(new[] { new { error = new { type = 3, address = "/" + string.Join("/", path.Skip(2)), description = "resource not available" } } });
        }

        Dictionary<string, object> LastStateOf(string light) => States[light].LastOrDefault() ?? new Dictionary<string, object> { { "on", false } };

        public void Dispose()
        {
            listener.Close();
            mdns?.Dispose();
        }

        // HueBridge.exe <port> <lights> [mdns port] [press]: "press" presses the link button
        static void Main(string[] args)
        {
            using (var bridge = new HueBridge(int.Parse(args[0]), int.Parse(args[1]), args.Length > 2 && args[2] != "press" ? int.Parse(args[2]) : 0))
            {
                bridge.LinkButton = args.Contains("press");
                Console.WriteLine("bridge stand-in on 127.0.0.1:" + args[0] + " with " + args[1] + " lights" + (bridge.LinkButton ? ", link button pressed" : ""));
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
