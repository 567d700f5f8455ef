/*
 * Finds instances of one multicast DNS service type. StartBrowse opens a UDP socket and starts two
 * background threads, one that receives and one that queries; both run only while client still
 * refers to their socket, so StopBrowse ends them by clearing client and closing the socket. Each
 * packet is parsed under a lock on instances into three tables: instances from PTR and TXT
 * records, SRV records by instance name, and IPv4 addresses by host name. After every packet, each
 * instance that has both an SRV record and its target's addresses is raised through ServiceAdded.
 * BrowseFor runs one such browse for a set time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Tmds.MDns
{
    /// <summary>
    /// A service instance found by browsing: its instance name, host, port, IPv4 addresses and
    /// TXT key/value pairs.
    /// </summary>
    public class ServiceAnnouncement
    {
        /// <summary>
        /// The first label of the instance's full name.
        /// </summary>
        public string Instance { get; internal set; }
        public string Hostname { get; internal set; }
        public ushort Port { get; internal set; }
        /// <summary>
        /// Cleared and filled again from the host table each time the instance is raised.
        /// </summary>
        public List<IPAddress> Addresses { get; } = new List<IPAddress>();
        public Dictionary<string, string> Txt { get; } = new Dictionary<string, string>();
    }

    public class ServiceAnnouncementEventArgs : EventArgs
    {
        public ServiceAnnouncement Announcement { get; internal set; }
    }

    /// <summary>
    /// Browses one service type over multicast DNS: it asks for the type's PTR records once a
    /// second from its own port, so responders answer it directly (RFC 6762, 6.7), and raises
    /// ServiceAdded for every instance whose SRV and address records it has seen.
    /// </summary>
    public class ServiceBrowser
    {
        /// <summary>Where queries go: the mDNS group by default.</summary>
        public static IPEndPoint QueryEndPoint = new IPEndPoint(IPAddress.Parse("224.0.0.251"), 5353);

        public event EventHandler<ServiceAnnouncementEventArgs> ServiceAdded;

        private UdpClient client;
        /// <summary>
        /// Nothing in this class clears these tables, so entries from earlier browses stay and are
        /// raised again.
        /// </summary>
        private readonly Dictionary<Name, ServiceAnnouncement> instances = new Dictionary<Name, ServiceAnnouncement>();
        private readonly Dictionary<Name, SrvRecord> services = new Dictionary<Name, SrvRecord>();
        private readonly Dictionary<Name, List<IPAddress>> hosts = new Dictionary<Name, List<IPAddress>>();

        /// <summary>
        /// True when no timed browse runs; set it to end the current one.
        /// </summary>
        public bool Cancelled = true;
        private readonly object browseLocker = new object();

        /// <summary>
        /// Browses for the service type for the given seconds on a task, or until Cancelled is
        /// set; a timed browse that runs is ended first.
        /// </summary>
        public void BrowseFor(string serviceType, int seconds)
        {
            // Setting this ends the loop of a timed browse that is already running. That task then
            // stops its browse and gives up browseLocker, and this call is waiting for that lock.
            Cancelled = true;
            lock (browseLocker)
            {
                Cancelled = false;
                StartBrowse(serviceType);
            }
            Task.Factory.StartNew(() =>
            {
                lock (browseLocker)
                {
                    // Cancelled is checked once a second, so a cancel takes up to a second to act;
                    // with seconds at 30 there are at most 30 sleeps.
                    for (int i = 0; i < seconds && Cancelled == false; i++)
                    {
                        Thread.Sleep(1000);
                    }
                    StopBrowse();
                    Cancelled = true;
                }
            });
        }

        public void StartBrowse(string serviceType)
        {
            // Closes the previous socket, so that socket's receive and query threads leave their
            // loops.
            StopBrowse();
            // Port 0 lets the system pick a free port, so the queries go out from a port other
            // than 5353.
            UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Any, 0));
            client = udp;
            Name type = new Name(serviceType + ".local");
            new Thread(() => Receive(udp)) { IsBackground = true }.Start();
            new Thread(() =>
            {
                byte[] query = CreateQuery(new Question { QName = type, QType = RecordType.PTR, QClass = RecordClass.Internet });
                // The loop stops once StopBrowse or a new StartBrowse has replaced client.
                while (client == udp)
                {
                    // Send errors are ignored; after the socket is closed, the loop check ends the
                    // thread.
                    try { udp.Send(query, query.Length, QueryEndPoint); }
                    catch (Exception) { }
                    Thread.Sleep(1000);
                }
            }) { IsBackground = true }.Start();
        }

        public void StopBrowse()
        {
            UdpClient udp = client;
            client = null;
            udp?.Close();
        }

        private static byte[] CreateQuery(Question question)
        {
            List<byte> message = new List<byte> { 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 0 };  // id, flags, one question
            WriteName(message, question.QName);
            // Type and class are each written as a 16-bit big-endian value whose high byte is
            // zero, so only values below 256 come out right.
            message.AddRange(new byte[] { 0, (byte)question.QType, 0, (byte)question.QClass });
            return message.ToArray();
        }

        private static void WriteName(List<byte> message, Name name)
        {
            foreach (string label in name.Labels)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(label);
                // One length byte goes before each label; for example "_tcp" becomes 4 followed by
                // its four bytes.
                message.Add((byte)bytes.Length);
                message.AddRange(bytes);
            }
            message.Add(0);
        }

        private static Name ReadName(byte[] message, ref int offset)
        {
            List<string> labels = new List<string>();
            // Records where the name ends in the packet at the first compression pointer, because
            // following a pointer jumps to another place.
            int end = -1;
            int position = offset;
            while (message[position] != 0)
            {
                if ((message[position] & 0xC0) == 0xC0)
                {
                    // A compression pointer: the rest of the name stands at that offset.
                    if (end < 0)
                        end = position + 2;
                    // The pointer is 14 bits: the low six bits of this byte and the whole next
                    // byte. For example, 0xC0 0x0C points to offset 12, the first name after the
                    // header.
                    position = ((message[position] & 0x3F) << 8) | message[position + 1];
                    continue;
                }
                labels.Add(Encoding.UTF8.GetString(message, position + 1, message[position]));
                position += message[position] + 1;
            }
            // With no pointer, the caller moves past the zero byte; with one, it moves past the
            // two pointer bytes.
            offset = end >= 0 ? end : position + 1;
            return new Name(labels);
        }

        private static ushort ReadUInt16(byte[] message, int offset) => (ushort)((message[offset] << 8) | message[offset + 1]);

        private void Receive(UdpClient udp)
        {
            while (client == udp)
            {
                try
                {
                    IPEndPoint remote = null;
                    byte[] message = udp.Receive(ref remote);
                    // The lock keeps packets from the receive threads of two sockets from changing
                    // the tables at the same time.
                    lock (instances)
                        Read(message);
                }
                catch (Exception)
                {
                }
            }
        }

        private void Read(byte[] message)
        {
            int offset = 12;
            // The question count is at offset 4; each question is a name followed by 4 bytes of
            // type and class, which are skipped.
            for (int i = 0; i < ReadUInt16(message, 4); i++)
            {
                ReadName(message, ref offset);
                offset += 4;
            }
            int records = ReadUInt16(message, 6) + ReadUInt16(message, 8) + ReadUInt16(message, 10);  // answer, authority, additional
            for (int i = 0; i < records; i++)
            {
                RecordHeader header = new RecordHeader { Name = ReadName(message, ref offset) };
                header.Type = (RecordType)ReadUInt16(message, offset);
                // The top bit of the class is the mDNS cache-flush flag, which is masked off here.
                header.Class = (RecordClass)(ReadUInt16(message, offset + 2) & 0x7FFF);
                header.Ttl = (uint)(ReadUInt16(message, offset + 4) << 16 | ReadUInt16(message, offset + 6));
                header.DataLength = ReadUInt16(message, offset + 8);
                offset += 10;
                // A separate cursor for the record data, so offset can move by DataLength
                // afterwards however much was read.
                int data = offset;
                switch (header.Type)
                {
                    case RecordType.PTR:
                        Name instance = ReadName(message, ref data);
                        if (!instances.ContainsKey(instance))
                            instances[instance] = new ServiceAnnouncement { Instance = instance.Labels[0] };
                        break;
                    case RecordType.SRV:
                        // Skips priority, weight and port, which are read directly from offset, to
                        // reach the target name.
                        data += 6;
                        services[header.Name] = new SrvRecord { Priority = ReadUInt16(message, offset), Weight = ReadUInt16(message, offset + 2), Port = ReadUInt16(message, offset + 4), Target = ReadName(message, ref data) };
                        break;
                    case RecordType.TXT:
                        if (!instances.ContainsKey(header.Name))
                            instances[header.Name] = new ServiceAnnouncement { Instance = header.Name.Labels[0] };
                        while (data < offset + header.DataLength)
                        {
                            string entry = Encoding.UTF8.GetString(message, data + 1, message[data]);
                            data += message[data] + 1;
                            int equals = entry.IndexOf('=');
                            // An entry with no '=' or with '=' first is skipped; a repeated key
                            // overwrites the earlier value.
                            if (equals > 0)
                                instances[header.Name].Txt[entry.Substring(0, equals)] = entry.Substring(equals + 1);
                        }
                        break;
                    case RecordType.A:
                        if (!hosts.ContainsKey(header.Name))
                            hosts[header.Name] = new List<IPAddress>();
                        // An A record's data is the four bytes of an IPv4 address.
                        IPAddress address = new IPAddress(message.Skip(offset).Take(4).ToArray());
                        if (!hosts[header.Name].Contains(address))
                            hosts[header.Name].Add(address);
                        break;
                }
                // Records of any other type, such as AAAA, are skipped by their length.
                offset += header.DataLength;
            }

            // Every complete instance is raised again after each packet, so handlers see repeats.
            // They run on the receive thread while the instances lock is held.
            foreach (var instance in instances)
            {
                if (services.ContainsKey(instance.Key) && hosts.ContainsKey(services[instance.Key].Target))
                {
                    ServiceAnnouncement announcement = instance.Value;
                    announcement.Hostname = services[instance.Key].Target.ToString();
                    announcement.Port = services[instance.Key].Port;
                    announcement.Addresses.Clear();
                    announcement.Addresses.AddRange(hosts[services[instance.Key].Target]);
                    ServiceAdded?.Invoke(this, new ServiceAnnouncementEventArgs { Announcement = announcement });
                }
            }
        }
    }
}
