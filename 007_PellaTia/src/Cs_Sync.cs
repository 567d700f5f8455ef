  /*
   * Runs a peer-to-peer UDP sync protocol between hosts on a local network. CSyncServer binds a
   * UDP socket on CSyncData.SyncCommunicationPort on its own thread. It turns each datagram into a
   * Struct_RequestData holding the sender IP and the trimmed text, then hands it to CSyncFN.Run_FN
   * on a pool task, one call at a time under a lock. Run_FN splits the '%'-separated text and
   * dispatches on the leading command code; it updates the shared host, follower, invite and
   * binding lists and the running mode in CSyncData and CSyncControl, and replies through
   * CSyncSend. CSyncSend sends one UTF-8 datagram per call, either to one host or as the 0101
   * broadcast to CSyncData.LocalNetwork.
   */
  using System;
  using System.Diagnostics;
  using System.Windows;
  using System.Windows.Media;
  using System.Xml.Serialization;
  using System.Text;
  using System.Threading;
  using System.ComponentModel;
  using System.Threading.Tasks;
  using System.Net.Sockets;
  using System.Net;

  namespace PellaTia
  {
    /// <summary>
    /// Holds no state of its own; everything it reads and writes lives in CSyncData and
    /// CSyncControl.
    /// </summary>
    public static class CSyncFN
    {
      private static string ClassName = "CSyncFN";

      public static void Debug()
      {

      }

      /// <summary>
      /// Handles one received packet. Field 0 is the command code, field 1 the sender ID and field
      /// 2 its running mode in hex; the meaning of later fields depends on the command. Packets
      /// with fewer than six fields are dropped without a reply. Any exception ends the handling
      /// and is logged rather than reaching the server loop, such as a FormatException from
      /// Convert.ToInt32 on a non-numeric version field.
      /// </summary>
      internal static void Run_FN(Struct_RequestData In_RequestData_Data)
      {
        try
        {
          String InHostIP = In_RequestData_Data.RemoteHostIP;
          String[] NetworkData = In_RequestData_Data.Data.Split('%');
          String TmpID = null;
          // Field 2 is read as hexadecimal and turned back into a decimal string for
          // Enum.TryParse, e.g. "0A" becomes 10 and then "10". A numeric string parses even when
          // it matches no named member, so the resulting mode may lie outside the declared values.
          EnumRunningMode EnumRunMode = EnumRunningMode.Sleep;
          // Index of the sender in CSyncData.List_SyncHostInfo, or -1 when it is not yet listed;
          // some cases below reuse this variable for an index into the invite buffer.
          int Index_SyncHostInfo = -1;
          int Index_SyncUserInfo = -1;
          SyncHostInfo TmpHostInfo = null;

          //封包驗證
          if (NetworkData != null && NetworkData.Length >= 6)
          {
            //取得來源設備代號
            TmpID = NetworkData[1];

            //運作模式預設值
            if (!Enum.TryParse<EnumRunningMode>(Convert.ToString(Convert.ToInt32(NetworkData[2], 16)), out EnumRunMode))
              return;

            //取得已存在清單中的設備索引值
            Index_SyncHostInfo = CSyncData.List_SyncHostInfo.FindIndex(x => x.ID.Equals(TmpID));

            //根據相同指令碼做出相反指令返回動作
            switch (NetworkData[0])
            {
              // A peer's discovery broadcast, laid out as ID, mode, group, machine name,
              // RequirementPVC, RequirementMVC. It is handled only when this host's VersionCode is
              // at least the sender's RequirementPVC in field 5, e.g. local VersionCode 3 accepts
              // a sender requiring 2 but ignores one requiring 4. The 0201 reply goes out only
              // when this host has no connection or is connected to this same sender, so a host
              // bound to another peer stays silent.
              case "0101": //Broadcast Group Mode
                if (CSyncData.VersionCode >= Convert.ToInt32(NetworkData[5]))
                {
                  //將這台主機的代號、IP、組別、運作模式登錄在冋步清單中
                  if (Index_SyncHostInfo == -1)
                  {
                    TmpHostInfo = new SyncHostInfo();
                    TmpHostInfo.ID = TmpID;
                    TmpHostInfo.HostIP = InHostIP;
                    TmpHostInfo.RunningStatus = EnumRunMode;
                    TmpHostInfo.GroupRoomName = NetworkData[3];
                    TmpHostInfo.MachineName = NetworkData[4];
                    TmpHostInfo.CheckStatus = 0;
                    CSyncData.List_SyncHostInfo.Add(TmpHostInfo);
                    CSyncData.SyncHostInfo_Changed = true;

                  }
                  else
                  {
                    // Known sender: CheckStatus returns to 0 on every broadcast, and the changed
                    // flag is raised only when IP, group or mode actually differ; the machine name
                    // keeps its first recorded value.
                    CSyncData.List_SyncHostInfo[Index_SyncHostInfo].CheckStatus = 0;
                    if (!CSyncData.List_SyncHostInfo[Index_SyncHostInfo].HostIP.Equals(InHostIP))
                    {
                      CSyncData.List_SyncHostInfo[Index_SyncHostInfo].HostIP = InHostIP;
                      CSyncData.SyncHostInfo_Changed = true;
                    }
                    if (!CSyncData.List_SyncHostInfo[Index_SyncHostInfo].GroupRoomName.Equals(NetworkData[3]))
                    {
                      CSyncData.List_SyncHostInfo[Index_SyncHostInfo].GroupRoomName = NetworkData[3];
                      CSyncData.SyncHostInfo_Changed = true;
                    }
                    if (!CSyncData.List_SyncHostInfo[Index_SyncHostInfo].RunningStatus.Equals(EnumRunMode))
                    {
                      CSyncData.List_SyncHostInfo[Index_SyncHostInfo].RunningStatus = EnumRunMode;
                      CSyncData.SyncHostInfo_Changed = true;
                    }
                  }

                  //如果沒有連線對象或是連線代號與 Broadcast 代號相同時
                  if (CSyncData.CurrentConnectHostInfo == null || (CSyncData.CurrentConnectHostInfo != null && CSyncData.CurrentConnectHostInfo.ID.Equals(TmpID)))
                    CSyncSend.SendData(
                      InHostIP,
                      String.Format(CBaseData.CultureInfoUS, "0201%{0}%{1}%{2}%{3}%{4}", CSyncData.ID, CSyncData.RunningModeValue, CSyncData.VersionCode, CSyncData.GroupRoomName, CSyncData.MachineName)
                    );

                  //依ID重置受邀請清單中對象的檢查狀態
                  Index_SyncHostInfo = CSyncData.List_SyncGroupInvite_Buffer.FindIndex(x => x.ID.Equals(TmpID));
                  // Index_SyncHostInfo now points into the invite buffer, where a pending
                  // invitation from this sender also has its CheckStatus reset.
                  if (Index_SyncHostInfo > -1)
                    CSyncData.List_SyncGroupInvite_Buffer[Index_SyncHostInfo].CheckStatus = 0;
                }
                break;

              // Reply to this host's broadcast, laid out as ID, mode, VersionCode, group, machine
              // name; accepted only when the sender's VersionCode in field 3 is at least
              // RequirementPVC. For a host already listed only CheckStatus and RunningStatus are
              // refreshed, and IP and group name keep their earlier values.
              case "0201": //Group Mode Response
                if (Convert.ToInt32(NetworkData[3]) >= CSyncData.RequirementPVC)
                {
                  //更新這台主機的代號、IP、組別、運作模式登錄在冋步清單中
                  if (Index_SyncHostInfo == -1)
                  {
                    TmpHostInfo = new SyncHostInfo();
                    TmpHostInfo.ID = TmpID;
                    TmpHostInfo.HostIP = InHostIP;
                    TmpHostInfo.RunningStatus = EnumRunMode;
                    TmpHostInfo.GroupRoomName = NetworkData[4];
                    TmpHostInfo.MachineName = NetworkData[5];
                    TmpHostInfo.CheckStatus = 0;
                    CSyncData.List_SyncHostInfo.Add(TmpHostInfo);
                    CSyncData.SyncHostInfo_Changed = true;
                  }
                  else
                  {
                    CSyncData.List_SyncHostInfo[Index_SyncHostInfo].CheckStatus = 0;
                    if (!CSyncData.List_SyncHostInfo[Index_SyncHostInfo].RunningStatus.Equals(EnumRunMode))
                    {
                      CSyncData.List_SyncHostInfo[Index_SyncHostInfo].RunningStatus = EnumRunMode;
                      CSyncData.SyncHostInfo_Changed = true;
                    }
                  }
                }
                break;

              // Another host asks to follow this one. Only a host in Master, WaitMaster or
              // WaitSlave mode accepts. The follower is added once to List_SyncUser_Buffer, keyed
              // by ID, with status Connected. The 0302 acknowledgment is sent even when the
              // follower was already listed, so a repeated request still gets an answer.
              case "0301": //Connect Request
                if (Convert.ToInt32(NetworkData[3]) >= CSyncData.RequirementPVC)
                {
                  if (CSyncControl.RunningMode == EnumRunningMode.Master || CSyncControl.RunningMode == EnumRunningMode.WaitMaster || CSyncControl.RunningMode == EnumRunningMode.WaitSlave)
                  {
                    //將這台主機的代號、IP、組別、運作模式登錄在冋步清單中
                    if (CSyncData.List_SyncUser_Buffer.FindIndex(x => (x.ID.Equals(TmpID))) == -1)
                    {
                      TmpHostInfo = new SyncHostInfo();
                      TmpHostInfo.ID = TmpID;
                      TmpHostInfo.HostIP = InHostIP;
                      TmpHostInfo.RunningStatus = EnumRunningMode.Connected;
                      TmpHostInfo.GroupRoomName = NetworkData[4];
                      TmpHostInfo.MachineName = NetworkData[5];
                      TmpHostInfo.CheckStatus = 0;
                      CSyncData.List_SyncUser_Buffer.Add(TmpHostInfo);
                    }
                    //發送跟隨指令
                    CSyncSend.SendData(
                      InHostIP,
                      String.Format(CBaseData.CultureInfoUS, "0302%{0}%{1}%{2}%{3}%{4}", CSyncData.ID, CSyncData.RunningModeValue, CSyncData.VersionCode, CSyncData.GroupRoomName, CSyncData.MachineName)
                    );
                  }
                }
                break;

              // Acknowledgment of this host's connect request; it counts only when the sender is
              // already in the discovered host list, and that entry becomes the current
              // connection. WaitMaster moves to WaitSlave, WaitSlave stays, and any other mode
              // becomes Slave. Any invitation from that host is dropped, and the changed flag is
              // raised only if one was removed.
              case "0302":
                if (Index_SyncHostInfo > -1)
                {
                  CSyncData.CurrentConnectHostInfo = CSyncData.List_SyncHostInfo[Index_SyncHostInfo];
                  CSyncData.ConnectingHostInfo = null;
                  if (CSyncControl.RunningMode == EnumRunningMode.WaitMaster)
                    CSyncControl.RunningMode = EnumRunningMode.WaitSlave;
                  else if (CSyncControl.RunningMode != EnumRunningMode.WaitSlave)
                    CSyncControl.RunningMode = EnumRunningMode.Slave;
                  if (CSyncData.List_SyncGroupInvite_Buffer.RemoveAll(x => x.ID.Equals(CSyncData.CurrentConnectHostInfo.ID)) > 0)
                    CSyncData.SyncHostInfo_Changed = true;
                }
                break;

              // A follower leaves. The same version and mode gate as 0301 applies. The sender is
              // removed from List_SyncUser_Buffer by ID, and 0402 is sent back whether or not it
              // was listed.
              case "0401": //Break Link
                if (Convert.ToInt32(NetworkData[3]) >= CSyncData.RequirementPVC)
                {
                  if (CSyncControl.RunningMode == EnumRunningMode.Master || CSyncControl.RunningMode == EnumRunningMode.WaitMaster || CSyncControl.RunningMode == EnumRunningMode.WaitSlave)
                  {
                    //從已連線清單中移除IP
                    CSyncData.List_SyncUser_Buffer.RemoveAll(x => x.ID.Equals(TmpID));

                    //回傳解除連線指令
                    CSyncSend.SendData(
                      InHostIP,
                      String.Format(CBaseData.CultureInfoUS, "0402%{0}%{1}%{2}%{3}%{4}", CSyncData.ID, CSyncData.RunningModeValue, CSyncData.VersionCode, CSyncData.GroupRoomName, CSyncData.MachineName)
                    );
                  }
                }
                break;

              // Both codes are handled alike and only when they come from the current connection.
              // The mode reverts from WaitSlave to WaitMaster, Master is left alone, and any other
              // mode, such as Slave, becomes Native.
              case "0402": //Break Link Ack
              case "0403": //Break Link Ack
                if (CSyncData.CurrentConnectHostInfo != null && CSyncData.CurrentConnectHostInfo.ID.Equals(TmpID))
                {
                  CSyncData.CurrentConnectHostInfo = null;
                  CSyncData.ConnectingHostInfo = null;
                  if (CSyncControl.RunningMode == EnumRunningMode.WaitSlave)
                    CSyncControl.RunningMode = EnumRunningMode.WaitMaster;
                  else if (CSyncControl.RunningMode != EnumRunningMode.Master)
                    CSyncControl.RunningMode = EnumRunningMode.Native;
                  CSyncData.SyncHostInfo_Changed = true;
                }
                break;

              // An invitation is taken only while this host is Native or WaitMaster, the sender
              // passes the version gate, and the sender was already discovered through 0101 or
              // 0201. A new invitation is stored as WaitInvitation when this host is in WaitMaster
              // and as Invitation otherwise; a repeated one only resets CheckStatus.
              case "0501": //Group Invitation
                if (CSyncControl.RunningMode == EnumRunningMode.Native || CSyncControl.RunningMode == EnumRunningMode.WaitMaster)
                {
                  if (Convert.ToInt32(NetworkData[3]) >= CSyncData.RequirementPVC)
                  {
                    if (Index_SyncHostInfo > -1)
                    {
                      Index_SyncHostInfo = CSyncData.List_SyncGroupInvite_Buffer.FindIndex(x => x.ID.Equals(TmpID));
                      if (Index_SyncHostInfo == -1)
                      {
                        TmpHostInfo = new SyncHostInfo();
                        TmpHostInfo.ID = TmpID;
                        TmpHostInfo.HostIP = InHostIP;
                        if (CSyncControl.RunningMode == EnumRunningMode.WaitMaster)
                          TmpHostInfo.RunningStatus = EnumRunningMode.WaitInvitation;
                        else
                          TmpHostInfo.RunningStatus = EnumRunningMode.Invitation;
                        TmpHostInfo.GroupRoomName = NetworkData[4];
                        TmpHostInfo.MachineName = NetworkData[5];
                        TmpHostInfo.CheckStatus = 0;

                        CSyncData.List_SyncGroupInvite_Buffer.Add(TmpHostInfo);
                        CSyncData.SyncHostInfo_Changed = true;
                      }
                      else
                        CSyncData.List_SyncGroupInvite_Buffer[Index_SyncHostInfo].CheckStatus = 0;
                    }
                  }
                }
                break;

              // Only a packet from the current connection sets the shared sync command.
              case "0801":
                if (CSyncData.CurrentConnectHostInfo.ID.Equals(TmpID))
                  CSyncData.SyncCommand = 257;
                break;

              // For a discovered sender whose ID matches a binding item, moves that item's
              // ItemSyncStatus from 1 to 2; items in any other state are left unchanged.
              case "0802":
                if (Index_SyncHostInfo > -1)
                {
                  Index_SyncUserInfo = CSyncData.List_BindingData_UserItem.FindIndex(x => x.ItemID.Equals(TmpID));
                  if (Index_SyncUserInfo > -1 &&
                    CSyncData.List_BindingData_UserItem[Index_SyncUserInfo].ItemSyncStatus == 1)
                    CSyncData.List_BindingData_UserItem[Index_SyncUserInfo].ItemSyncStatus = 2;
                }
                break;

              // Carries comma-separated settings in a seventh field, stored whole in
              // CSyncData.SyncSettings. Its sixth value, at index 5, becomes
              // CSyncControl.SyncTriggerTime, and the sync thread starts only when that value
              // parses as an int; e.g. "x,x,x,x,x,250" yields 250. The sender does not need to be
              // discovered or connected.
              case "0803":
                CSyncData.SyncSettings = NetworkData[6];
                if (int.TryParse(CSyncData.SyncSettings.Split(',')[5], out CSyncControl.SyncTriggerTime))
                  CSyncControl.ControlThread(EnumThreaType.TSExcuteSync, true);
                break;

              default:
                break;
            }
          }
        }
        catch (Exception e)
        {
          // Every failure inside packet handling ends here, so the pool task running this call
          // finishes normally after logging.
          CLog.PrintLog(LogType.CRASH, ClassName, "Run_FN", e.Message, 90010009);
        }
      }
    }

    /// <summary>
    /// Outbound side of the protocol; each send opens a fresh UdpClient, sends a single datagram to
    /// CSyncData.SyncCommunicationPort and disposes the client.
    /// </summary>
    internal static class CSyncSend
    {
      private static string ClassName = "CSyncSend";

      /// <summary>
      /// Returns null instead of throwing when the text is not a valid IP address, letting callers
      /// skip the send.
      /// </summary>
      private static IPEndPoint Verify_IPEndPoint(String In_IPAddress, int In_Port)
      {
        IPAddress TmpAddress = null;
        return IPAddress.TryParse(In_IPAddress, out TmpAddress) ? new IPEndPoint(TmpAddress, In_Port) : null;
      }

      /// <summary>
      /// Returns true once the datagram has been handed to the socket, and false when the address
      /// does not parse or sending throws. UDP gives no delivery confirmation, so true does not
      /// mean the peer received it.
      /// </summary>
      internal static bool SendData(String In_IPAddress, String In_Data)
      {
        try
        {
          IPEndPoint TmpIPEndPoint = Verify_IPEndPoint(In_IPAddress, CSyncData.SyncCommunicationPort);
          if (TmpIPEndPoint != null)
          {
            using (UdpClient Client_Socket = new UdpClient())
            {
              Byte[] TmpBytes = Encoding.UTF8.GetBytes(In_Data);
              Client_Socket.Send(TmpBytes, TmpBytes.Length, TmpIPEndPoint);
            }
            return true;
          }
        }
        catch (Exception e)
        {
          CLog.PrintLog(LogType.CRASH, ClassName, "SendData", e.Message, 90010005);
        }
        return false;
      }


      /// <summary>
      /// Announces this host with the 0101 packet. Its field order differs from the reply packets:
      /// group and machine name come before RequirementPVC and RequirementMVC, which receivers find
      /// at fields 5 and 6.
      /// </summary>
      internal static bool BroadcastGroupRoom()
      {
        try
        {
          // CSyncData.LocalNetwork is the destination address; when it does not parse, nothing is
          // sent.
          IPEndPoint TmpIPEndPoint = Verify_IPEndPoint(CSyncData.LocalNetwork, CSyncData.SyncCommunicationPort);
          if (TmpIPEndPoint != null)
          {
            String TmpSendData = String.Format(
              CBaseData.CultureInfoUS, "0101%{0}%{1}%{2}%{3}%{4}%{5}",
              CSyncData.ID, CSyncData.RunningModeValue, CSyncData.GroupRoomName, CSyncData.MachineName, CSyncData.RequirementPVC, CSyncData.RequirementMVC
            );
            // 表示告訴系統送出字串
            using (UdpClient Client_Socket = new UdpClient())
            {
              // Sending to a broadcast address requires EnableBroadcast; otherwise Send throws a
              // SocketException, which would be logged below.
              Client_Socket.EnableBroadcast = true;
              Byte[] TmpBytes = Encoding.UTF8.GetBytes(TmpSendData);
              Client_Socket.Send(TmpBytes, TmpBytes.Length, TmpIPEndPoint);
            }
          }
          return true;
        }
        catch (Exception e)
        {
          CLog.PrintLog(LogType.CRASH, ClassName, "SendData", e.Message, 90010006);
        }
        return false;
      }
    }

    /// <summary>
    /// Owns the receiving socket and its thread; Start and Stop share the static fields below.
    /// </summary>
    public static class CSyncServer
    {
      private static string ClassName = "CSyncServer";
      /// <summary>
      /// Packet handlers start as separate tasks, but this lock keeps two Run_FN calls from running
      /// at once over the shared CSyncData lists.
      /// </summary>
      private static readonly object RunFN_Lock = new object();

      private static Thread Thread_UDP_Server = null;
      private static ThreadStart ThreadStart_UDP_Server = null;

      private static Socket Server_Socket = null;
      private static IPEndPoint Server_IPEndPoint = null;
      /// <summary>
      /// Overwritten by each ReceiveFrom with the sender's address and port.
      /// </summary>
      private static EndPoint Remote_EndPoint = null;

      public static void Debug()
      {

      }

      /// <summary>
      /// Tears down any earlier server first, so calling Start twice does not leave two listening
      /// threads. Without a non-blank CSyncData.ID the thread is not started and an error is
      /// logged; every reply Run_FN sends carries that ID.
      /// </summary>
      public static void Start()
      {
        Stop();
        if (String.IsNullOrWhiteSpace(CSyncData.ID))
          CLog.PrintLog(LogType.ERROR, ClassName, "Start()", "", 90010002);
        else
        {
          ThreadStart_UDP_Server = new ThreadStart(SyncServer);
          Thread_UDP_Server = new Thread(ThreadStart_UDP_Server);
          Thread_UDP_Server.Start();
        }
      }

      /// <summary>
      /// Removes the firewall rules for the sync port and ICMP, closes the socket so a blocked
      /// ReceiveFrom throws, and interrupts the thread. All fields are cleared so that a later
      /// Start begins from nothing.
      /// </summary>
      public static void Stop()
      {
        CNetwork.Firewall(false, "Mystic Light Party Sync Server", CSyncData.SyncCommunicationPort, "udp");
        CNetwork.FirewallICMP(false);
        if (Server_Socket != null)
        {
          Server_Socket.Close();
          Server_Socket.Dispose();
        }
        if (Thread_UDP_Server != null)
          Thread_UDP_Server.Interrupt();
        Server_Socket = null;
        Thread_UDP_Server = null;
        ThreadStart_UDP_Server = null;
        Server_IPEndPoint = null;
        Remote_EndPoint = null;
      }

      /// <summary>
      /// Thread body: opens the firewall rules, binds the socket on every local address at the sync
      /// port, then receives until CSyncData.IsRunning turns false.
      /// </summary>
      private static void SyncServer()
      {
        try
        {
          // Reused for every datagram; at most 10240 bytes are read per receive.
          Byte[] Recv_Data = new Byte[10240];
          String Recv_Str = "";
          int Recv_Len = 0;

          CNetwork.FirewallICMP(true);
          CNetwork.Firewall(true, "Mystic Light Party Sync Server", CSyncData.SyncCommunicationPort, "udp");

          Server_IPEndPoint = new IPEndPoint(IPAddress.Any, CSyncData.SyncCommunicationPort);
          // Placeholder remote endpoint whose IPv4 family tells ReceiveFrom what kind of address
          // to fill in.
          Remote_EndPoint = new IPEndPoint(IPAddress.Any, 0);
          Server_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
          Server_Socket.Bind(Server_IPEndPoint);

          CLog.PrintLog(LogType.PASS, ClassName, "Define", "Completed.", 0);

          while (CSyncData.IsRunning)
          {
            try
            {
              Array.Clear(Recv_Data, 0, Recv_Data.Length);
              Recv_Len = Server_Socket.ReceiveFrom(Recv_Data, ref Remote_EndPoint);
              // Only the received length is decoded, and surrounding whitespace is trimmed before
              // parsing.
              Recv_Str = Encoding.UTF8.GetString(Recv_Data, 0, Recv_Len).Trim();
              Struct_RequestData RequestData = new Struct_RequestData();
              RequestData.RemoteHostIP = ((IPEndPoint)Remote_EndPoint).Address.ToString();
              RequestData.Data = Recv_Str;
              // Drops this host's own 0101 broadcasts, which can come back to it through the
              // broadcast address. Any other packet is handled, including non-broadcast ones from
              // the local address. RequestData is declared inside the loop, so each task captures
              // its own copy.
              if (!RequestData.RemoteHostIP.Equals(CSyncData.LocalAddress) || !(RequestData.Data.IndexOf("0101") == 0))
                Task.Factory.StartNew(() => { lock (RunFN_Lock) { CSyncFN.Run_FN(RequestData); } });
            }
            catch (Exception e)
            {
              // A failed receive or dispatch is logged and the loop keeps running.
              CLog.PrintLog(LogType.CRASH, ClassName, "ReceiveData", e.Message, 90010003);
            }
          }
        }
        catch (Exception e)
        {
          // A setup failure, such as the port already being bound, tears everything down through
          // Stop before logging.
          Stop();
          CLog.PrintLog(LogType.CRASH, ClassName, "Define", e.Message, 90010004);
        }
      }
    }

    /// <summary>
    /// One received packet: the sender address as text and the decoded message.
    /// </summary>
    public struct Struct_RequestData
    {
      public String RemoteHostIP { get; set; }
      public String Data { get; set; }
    }

    /// <summary>
    /// Entry type for the discovered host list, the follower buffer and the invitation buffer;
    /// Run_FN matches entries by ID in each of them.
    /// </summary>
    public class SyncHostInfo
    {
      public String ID { get; set; }
      public String HostIP { get; set; }
      public String GroupRoomName { get; set; }
      public String MachineName { get; set; }
      /// <summary>
      /// Holds the sender's reported mode in the host list, Connected for followers, and Invitation
      /// or WaitInvitation in the invite buffer.
      /// </summary>
      public EnumRunningMode RunningStatus { get; set; }
      public long RoundtripTime { get; set; }
      /// <summary>
      /// Set back to 0 whenever Run_FN receives a matching packet from that host.
      /// </summary>
      public int CheckStatus { get; set; }
    }

    public class SyncUserInfo
    {
      public String ID { get; set; }
      public String HostIP { get; set; }
      public String DisplayName { get; set; }
      public bool CheckStatus { get; set; }
    }

    /// <summary>
    /// Binding item for a user entry; Run_FN finds it by comparing ItemID with a sender's ID.
    /// </summary>
    public class BindingData_UserItem
    {
      public String ItemID { get; set; }
      public String ItemHostIP { get; set; }
      public int ItemPosIndex { get; set; }
      public int ItemShowIndex { get; set; }

      public int ItemStyleIndex { get; set; } = 0;
      public Style ItemRectStyle { get; set; } = null;

      public SolidColorBrush ItemBrush { get; set; } = null;

      public byte[] ItemColor { get; set; } = null;
      /// <summary>
      /// Run_FN moves this from 1 to 2 on a 0802 packet from the matching host; other values are
      /// left alone.
      /// </summary>
      public int ItemSyncStatus { get; set; } = 0;
      public Visibility ItemNetworkError { get; set; }
      public bool ItemPreview { get; set; }
    }

    public class BindingData_HostItem
    {
      public String ItemID { get; set; }
      public String ItemDisplayStr { get; set; }
      public String ItemHostIP { get; set; }
    }
  }
