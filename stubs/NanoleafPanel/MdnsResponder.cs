// The mDNS responder of the stand-ins on loopback (the Nanoleaf panel's and the Hue bridge's):
// any query that names its service type gets the PTR, SRV, TXT and A records of one instance,
// sent back to the asking port.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace NanoleafStandIn
{
    public class MdnsResponder : IDisposable
    {
        readonly UdpClient mdns;
        readonly string serviceType, id;
        readonly int servicePort;
        readonly string[] txt;

        /// <summary>Answers on 127.0.0.1:mdnsPort for serviceType (e.g. "_hue._tcp"); the instance is "Stand-in id", its host "standin-id.local".</summary>
        public MdnsResponder(int mdnsPort, string serviceType, string id, int servicePort, params string[] txt)
        {
            this.serviceType = serviceType;
            this.id = id;
            this.servicePort = servicePort;
            this.txt = txt;
            mdns = new UdpClient(new IPEndPoint(IPAddress.Loopback, mdnsPort));
            new Thread(AnswerQueries) { IsBackground = true }.Start();
        }

        void AnswerQueries()
        {
            try
            {
                while (true)
                {
                    IPEndPoint remote = null;
                    byte[] query = mdns.Receive(ref remote);
                    // A datagram is answered whenever its bytes contain the service's first label,
                    // without parsing its question section as a standard responder does.
                    if (!Encoding.ASCII.GetString(query).Contains(serviceType.Split('.')[0]))
                        continue;
                    string service = serviceType + ".local", instance = "Stand-in " + id + "." + service, host = "standin-" + id + ".local";
                    var message = new List<byte> { 0, 0, 0x84, 0, 0, 0, 0, 4, 0, 0, 0, 0 };
                    Record(message, service, 12, Name(instance));
                    Record(message, instance, 33, new byte[] { 0, 0, 0, 0, (byte)(servicePort >> 8), (byte)servicePort }.Concat(Name(host)).ToArray());
                    Record(message, instance, 16, txt.SelectMany(Text).ToArray());
                    Record(message, host, 1, IPAddress.Loopback.GetAddressBytes());
                    mdns.Send(message.ToArray(), message.Count, remote);
                }
            }
            catch (Exception) { }
        }

        static byte[] Name(string name) =>
            name.Split('.').SelectMany(label => new[] { (byte)Encoding.UTF8.GetByteCount(label) }.Concat(Encoding.UTF8.GetBytes(label))).Concat(new byte[] { 0 }).ToArray();

        static byte[] Text(string entry) => new[] { (byte)entry.Length }.Concat(Encoding.UTF8.GetBytes(entry)).ToArray();

        static void Record(List<byte> message, string name, int type, byte[] data)
        {
            message.AddRange(Name(name));
            message.AddRange(new byte[] { 0, (byte)type, 0, 1, 0, 0, 0, 120, (byte)(data.Length >> 8), (byte)data.Length });
            message.AddRange(data);
        }

        public void Dispose() { mdns.Close(); }
    }
}
