using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using PellaTia;
using Xunit;

namespace Tests
{
    // The party sync's engine as W_SyncMain starts it (CSyncData.Init), on a port from its
    // setting and with this PC's address set to loopback; the peer is a UdpClient on 127.0.0.2
    // at the same port, as another PC of the LAN would be.
    public class PartySyncFixture : IDisposable
    {
        public const int Port = 47020;
        public readonly UdpClient Peer = new UdpClient();

        public PartySyncFixture()
        {
            // the firewall calls go to the netsh stand-in
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs", "netsh")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            Environment.SetEnvironmentVariable("PATH", Path.Combine(dir, "stubs", "netsh") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));

            CSyncData.SyncCommunicationPort = Port;
            CSyncData.LocalAddress = CSyncData.LocalNetwork = "127.0.0.1";
            CSyncData.ID = "HOSTPC";
            CSyncData.GroupRoomName = "Room";
            Peer.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            Peer.Client.Bind(new IPEndPoint(IPAddress.Parse("127.0.0.2"), Port));
            Assert.True(CSyncData.Init());
            // the server opens its port after the firewall calls: announce a room until it answers
            Peer.Client.ReceiveTimeout = 300;
            for (int i = 0; ; i++)
            {
                Send("0101%PROBEPC%3%Probe%ProbeMachine%1%1");
                try { Assert.StartsWith("0201%HOSTPC%", Receive("0201")); break; }
                catch (SocketException) when (i < 30) { }
            }
            // the announced room is answered and listed
            SyncHostInfo room = CSyncData.List_SyncHostInfo.Find(h => h.ID == "PROBEPC");
            Assert.Equal("Probe", room.GroupRoomName);
            Assert.Equal(EnumRunningMode.WaitMaster, room.RunningStatus);
            Peer.Client.ReceiveTimeout = 3000;
        }

        public void Send(string message)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(message);
            Peer.Send(bytes, bytes.Length, new IPEndPoint(IPAddress.Loopback, Port));
        }

        /// <summary>The next message to the peer that starts with the code.</summary>
        public string Receive(string code)
        {
            while (true)
            {
                IPEndPoint from = null;
                string message = Encoding.UTF8.GetString(Peer.Receive(ref from));
                if (message.StartsWith(code))
                    return message;
            }
        }

        public void Dispose()
        {
            CSyncData.IsRunning = false;
            CSyncServer.Stop();
            Peer.Close();
        }
    }

    public class PartySyncTests : IClassFixture<PartySyncFixture>
    {
        readonly PartySyncFixture f;
        // a peer's header: ID, running mode (hex), protocol version, room and machine
        const string Peer = "%PEERPC%8%1%PeerRoom%PeerMachine";

        public PartySyncTests(PartySyncFixture fixture) { f = fixture; }

        [Fact]
        public void JoinRequest_IsAcceptedAndListed_LeaveRemovesTheMember()
        {
            CSyncControl.RunningMode = EnumRunningMode.WaitMaster;
            f.Send("0301" + Peer);
            Assert.StartsWith("0302%HOSTPC%3%1%Room%", f.Receive("0302"));
            Assert.Contains(CSyncData.List_SyncUser_Buffer, u => u.ID == "PEERPC" && u.HostIP == "127.0.0.2");

            f.Send("0401" + Peer);
            Assert.StartsWith("0402%HOSTPC%", f.Receive("0402"));
            Assert.DoesNotContain(CSyncData.List_SyncUser_Buffer, u => u.ID == "PEERPC");
            CSyncControl.RunningMode = EnumRunningMode.Native;
        }

        [Fact]
        public void AsMember_TheHostsEffectCommandsReachTheEngine()
        {
            f.Send("0101%LEADPC%4%Lead%LeadMachine%1%1");
            f.Receive("0201");
            // the room accepts this PC, which becomes its member
            f.Send("0302%LEADPC%4%1%Lead%LeadMachine");
            Assert.True(BrideTiaTests.WaitFor(() => CSyncControl.RunningMode == EnumRunningMode.Slave));
            Assert.Equal("LEADPC", CSyncData.CurrentConnectHostInfo.ID);

            f.Send("0801%LEADPC%4%1%Lead%LeadMachine");
            Assert.True(BrideTiaTests.WaitFor(() => CRegistry.GetKeyValue("Sync", "SyncCommand") == "257"));
            // the engine's answer, as its sync loop writes it: mode 18, then the project root's Value
            CRegistry.SetKeyValue("Sync", "SyncCommand", "0", Microsoft.Win32.RegistryValueKind.String);
            CRegistry.SetKeyValue("Sync", "SyncMode", "18", Microsoft.Win32.RegistryValueKind.String);
            PluginFixture.SetValue("", "Value", DateTime.Now.Ticks.ToString(), Microsoft.Win32.RegistryValueKind.String, CRegistry.PELRAVEL_Project_Path);
            Assert.StartsWith("0802%HOSTPC%", f.Receive("0802"));
            f.Send("0803%LEADPC%4%1%Lead%LeadMachine%1,0,255,0,0,100");
            Assert.True(BrideTiaTests.WaitFor(() => CRegistry.GetKeyValue("Sync", "SyncCommand") == "513"));
            Assert.Equal("1,0,255,0,0,100", CRegistry.GetKeyValue("Sync", "SyncSettings"));

            f.Send("0403%LEADPC%4%1%Lead%LeadMachine");
            Assert.True(BrideTiaTests.WaitFor(() => CSyncData.CurrentConnectHostInfo == null));
            Assert.Equal(EnumRunningMode.Native, CSyncControl.RunningMode);
        }
    }
}
