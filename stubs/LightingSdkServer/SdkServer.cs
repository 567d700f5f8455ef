// Stand-in for the suite's local lighting-SDK server, another program of the suite that is not in
// this repo. It serves the /sdk/... calls that 003 and 005 make on http://localhost:1462/ and keeps
// what it was told in memory: registered users (apps), the events each one used, the effects that
// were triggered, started, stopped, synchronized or sent to devices, the options and the shared
// /sdk/command state. An event that is triggered or started and has an effect in its table (vfx.json
// beside the program: {"event name": VFXInfo, ...}) becomes the current effect that /sdk/vfx serves
// to 005's loop, with a sequence number that tells one trigger from the next.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace LightingSdk
{
    public class SdkServer : IDisposable
    {
        /// <summary>One call that reached a user: its app, the kind (trigger, start, stop, synchronize, device, option) and the event's name.</summary>
        public class Effect
        {
            public string App, Kind, Name;
        }

        readonly HttpListener listener = new HttpListener();
        readonly JavaScriptSerializer json = new JavaScriptSerializer();
        readonly Dictionary<string, string> users = new Dictionary<string, string>();
        readonly Dictionary<string, HashSet<string>> events = new Dictionary<string, HashSet<string>>();
        private readonly List<Effect> Effects = new List<Effect>();
        public readonly Dictionary<string, object> Command = new Dictionary<string, object>();
        private readonly Dictionary<string, object> Vfx = new Dictionary<string, object>();
        long vfxSeq;
        object currentVfx;

        public SdkServer(int port = 1462)
        {
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public Effect[] EffectsOf(string app) { lock (this) return Effects.Where(e => e.App == app).ToArray(); }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                int status = 200;
                string reply;
                lock (this)
                    reply = Handle(ctx.Request.HttpMethod, ctx.Request.Url.AbsolutePath.Trim().TrimEnd('/').Split('/').Skip(1).ToArray(), body, ref status);
                byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "");
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        // path: "sdk", then "version" | "user" | "command" | token, ...
        string Handle(string method, string[] path, string body, ref int status)
        {
            if (path.Length == 2 && path[1] == "version")
                return "{\"version\":\"1.0\"}";
            if (path.Length == 2 && path[1] == "command")
            {
                if (method == "POST")
                    foreach (var kv in json.Deserialize<Dictionary<string, object>>(body))
                        Command[kv.Key] = kv.Value;
                return json.Serialize(Command);
            }
            if (path.Length == 2 && path[1] == "vfx")
                return json.Serialize(new { seq = vfxSeq, vfx_infos = currentVfx });
            if (path.Length == 2 && path[1] == "user" && method == "POST")
            {
                string token = Guid.NewGuid().ToString("N");
                users[token] = (string)json.Deserialize<Dictionary<string, object>>(body)["name"];
                events[token] = new HashSet<string>();
                return json.Serialize(new { user_token = token });
            }
            if (path.Length < 3 || !users.ContainsKey(path[1]))
            {
                status = 404;
                return "{}";
            }
            string user = path[1];
            switch (path[2])
            {
                case "user":
                    return json.Serialize(new { user_token = user });
                case "events":
                    return json.Serialize(new
                    {
                        names = users[user],
                        event_count = events[user].Count,
                        events = events[user].ToDictionary(n => n, n => new { name = n, eventname = n, eventtype = new { synchronize = true, startstop = true, trigger = true, device = true } })
                    });
                case "option":
                    Effects.Add(new Effect { App = users[user], Kind = "option" });
                    return "{}";
                default:
                    string name = path[2] == "device" ? null : json.Deserialize<Dictionary<string, object>>(body)["name"] as string;
                    if (name != null)
                        events[user].Add(name);
                    if (name != null && (path[2] == "trigger" || path[2] == "start") && Vfx.TryGetValue(name, out object vfx))
                    {
                        currentVfx = vfx;
                        vfxSeq++;
                    }
                    Effects.Add(new Effect { App = users[user], Kind = path[2], Name = name });
                    return "{}";
            }
        }

        public void Dispose() { listener.Close(); }

        static void Main(string[] args)
        {
            using (var server = new SdkServer(args.Length > 0 ? int.Parse(args[0]) : 1462))
            {
                string table = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vfx.json");
                if (File.Exists(table))
                    foreach (var kv in server.json.Deserialize<Dictionary<string, object>>(File.ReadAllText(table)))
                        server.Vfx[kv.Key] = kv.Value;
                Console.WriteLine("lighting-SDK stand-in listening on http://localhost:" + (args.Length > 0 ? args[0] : "1462") + "/sdk/");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
