/*
 * Runs a loopback WebSocket endpoint for an extension client and bridges it to the local capture
 * and lighting objects and to registry settings. A background task accepts one TCP client at a
 * time on port 14630 and buffers bytes until FrameLength reports a whole handshake or frame. It
 * hands each unit to its own task, which answers the upgrade request or unmasks a client frame and
 * passes the text to OverwolfMessagePare. That dispatcher deserializes by message type and calls
 * the On handlers, which start or stop _overwolfObj and _ambientLinkObj or write registry values.
 * Outgoing messages go through SendToClient, which frames text with GetFrameFromString and writes
 * to the shared stream field, so they reach whichever client is connected at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Net.Sockets;
using System.Net;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.IO;
using System.Web.Script.Serialization;
using Microsoft.Win32;

namespace BrideTia
{
    /// <summary>
    /// Each instance owns one listener task, started by its constructor; _overwolfObj,
    /// _ambientLinkObj and stream are read and written from the many tasks started below, so
    /// handlers for different messages can run at the same time.
    /// </summary>
    public class OverwolfMainLoop
    {
        // OverwolfMainLoop
        private static string originAllowed = "overwolf-extension://ddlhcmnbjcondncokaaocnpbhbmhchohknbhpnbd";
        private static string userAgentAllowed = "OverwolfClient";
        /// <summary>
        /// Read only inside the wait loop of the accept task; once it is true, the next idle wait
        /// closes the client, stops the listener and returns, ending the accept task for good.
        /// </summary>
        public bool IsClose;
        /// <summary>
        /// WebSocket opcodes as they appear in the low four bits of a frame's first byte; the
        /// receiver compares only against ClosedConnection and the sender uses Text.
        /// </summary>
        protected enum EOpcodeType
        {
            /// <summary>
            ///  means this frame continues the payload from the previous frame
            /// </summary>
            Fragment = 0,

            /// <summary>
            /// Denotes a text message, encoded as UTF-8
            /// </summary>
            Text = 0x1,

            /// <summary>
            /// Denotes a binary message
            /// </summary>
            Binary = 0x2,

            /// <summary>
            /// Denotes the connection close message
            /// </summary>
            ClosedConnection = 0x8,

            /// <summary>
            /// Denotes a ping message
            /// </summary>
            Ping = 9,

            /// <summary>
            /// Denotes a pong message
            /// </summary>
            Pong = 0xA
        }

        // AmbientLinkObj
        public AmbientLinkObj _ambientLinkObj;

        // OverwolfObj
        public OverwolfObj _overwolfObj;

        /// <summary>
        /// Stream of the current client, shared with SendToClient; it is null between clients and
        /// after shutdown, which SendToClient and the delete methods test before writing.
        /// </summary>
        public NetworkStream stream;

        /// <summary>
        /// Creates the capture object and starts the listener on a long-lived background task, then
        /// returns at once; _ambientLinkObj stays null until a running-game status arrives.
        /// </summary>
        public OverwolfMainLoop()
        {
            _overwolfObj = new OverwolfObj();

            Task.Factory.StartNew(() =>
            {
                // Binding to the loopback address means only processes on this machine can reach
                // the port.
                TcpListener server = new TcpListener(IPAddress.Parse("127.0.0.1"), 14630);
                server.Start();
                Log.LibLogWriter("Server has started on 127.0.0.1:14630.");
                Log.LibLogWriter("Waiting for a connection...");

                // Serves one client at a time: the next AcceptTcpClient is reached only after the
                // inner do-while below ends for the current client.
                while (true)
                {
                    TcpClient client = server.AcceptTcpClient();
                    Log.LibLogWriter("Client connected.");
                    // Publishing the stream here is what lets SendToClient reach this client;
                    // pending is created fresh for each connection, so bytes never carry over from
                    // a previous client.
                    stream = client.GetStream();
                    // Bytes of a frame that is still cut short, kept until the rest arrives.
                    byte[] pending = new byte[0];

                    // Enter to an infinite cycle to be able to handle every change in stream that there only single one client or not closing the client!
                    bool bIsReadable;
                    // Each pass waits for input, reads what is buffered, and dispatches at most
                    // one handshake or frame; extra whole frames stay in pending and are taken on
                    // later passes without waiting.
                    do
                    {
                        // Reset each pass; the dispatch tasks can also clear it on a close frame
                        // or a rejected handshake, and the loop condition then ends this client.
                        bIsReadable = true;
                        try
                        {
                            // Waits until at least 3 bytes are buffered or the stream reports
                            // data, polling the socket so a dropped client or a close request can
                            // end the wait; a whole frame left from the last read needs no wait.
                            while (FrameLength(pending) == 0 && !stream.DataAvailable && client.Available < 3)
                            {
                                // The close request is honoured only while idle here, so a client
                                // that keeps sending delays shutdown until there is a gap in its
                                // input.
                                if (IsClose)
                                {
                                    stream.Close();
                                    client.Close();
                                    Log.LibLogWriter("Server closed!");
                                    server.Stop();
                                    stream = null;
                                    return;
                                }
                                else
                                {
                                    // A socket whose Connected flag has dropped can deliver no
                                    // more data, so the client is ended.
                                    if (!client.Client.Connected) bIsReadable = false;

                                    // Poll waits up to 1000 microseconds; reporting readable with
                                    // zero bytes available is how a peer that has closed shows up,
                                    // since a live readable socket would have data waiting.
                                    if (client.Client.Poll(1000, SelectMode.SelectRead) && (client.Client.Available == 0))
                                    {
                                        // This check is here because of Poll itself dosnt check the connetion state
                                        // at least this is what msdn sayz
                                        bIsReadable = false;
                                    }
                                    if (!bIsReadable) break; //'ll get out of the while
                                }
                            }
                        }
                        catch (Exception) {
                            // Any socket error while waiting, such as on a disposed client, is
                            // handled like a disconnect.
                            bIsReadable = false;
                        };

                        // Leaving the do-while runs the cleanup after it, which closes this client
                        // and returns to AcceptTcpClient.
                        if (!bIsReadable)
                        {
                            break;
                        }

                        // Reads everything buffered at this moment. A read may hold part of a
                        // frame or several frames, so the bytes join what is left of earlier
                        // reads, and each handshake or whole frame is handed on by itself.
                        byte[] bytes = new byte[client.Available];
                        try
                        {
                            // An empty read is skipped; this happens when the wait ended because a
                            // whole frame was already left in pending, which the join below still
                            // finds.
                            if (bytes.Length > 0)
                            {
                                stream.Read(bytes, 0, bytes.Length);
                            }
                        }
                        catch (Exception)
                        {
                            // A read failure ends this client the same way a disconnect does.
                            break;
                        }
                        // Example: a 6-byte tail left from the last read plus 20 new bytes gives a
                        // 26-byte buffer, of which FrameLength measures only the first unit.
                        pending = pending.Concat(bytes).ToArray();
                        int frameLength = FrameLength(pending);
                        if (frameLength == 0)
                        {
                            // Zero means the first unit is still cut short, so the loop goes back
                            // to waiting with every byte kept in pending.
                            continue;
                        }
                        // The first whole unit is split off for dispatch and the rest becomes the
                        // start of the next one, so two frames from one read are handled on two
                        // passes.
                        bytes = pending.Take(frameLength).ToArray();
                        pending = pending.Skip(frameLength).ToArray();

                        // Edit little bit is here from original source code is to create Task
                        // because if your messageBox or original messagePaer freez this thread it wont send signal back to overwolf app
                        // so it will be sending FIN request and clsoing the connection automaticly because you didnt answend.
                        Task.Factory.StartNew((data) =>
                        {
                            // Each unit is handled on its own task, so the receive loop keeps
                            // reading while a handler blocks, and two units may finish in either
                            // order.
                            byte[] receivedBytes = (byte[])data;
                            // The text form is used only to recognise and read the handshake;
                            // frames are parsed from receivedBytes.
                            string sReceived = Encoding.UTF8.GetString(receivedBytes);

                            // The first thing the client sends is the HTTP upgrade request,
                            // recognised by its leading GET; everything later is a WebSocket
                            // frame.
                            if (Regex.IsMatch(sReceived, "^GET", RegexOptions.IgnoreCase))
                            {
                                Log.LibLogWriter("*** Handshak start ***");
                                Log.LibLogWriter(sReceived.Replace("\r\n", " "));

                                // Multiline lets ^ and $ match at each header line; $ stops before
                                // the newline, so the carriage return left at the end is removed
                                // by Trim. A missing header gives an empty group, which fails the
                                // comparison.
                                string sOrigin = Regex.Match(sReceived, "^Origin:[ \\t]*(.*)$", RegexOptions.Multiline | RegexOptions.IgnoreCase).Groups[1].Value.Trim();

                                if (string.Equals(sOrigin, originAllowed, StringComparison.Ordinal))
                                {
                                    Log.LibLogWriter("Client validate pass.");

                                    // The key is matched case-sensitively up to the line end, then
                                    // the fixed GUID defined by the WebSocket handshake is
                                    // appended before hashing.
                                    string swk = Regex.Match(sReceived, "Sec-WebSocket-Key: (.*)").Groups[1].Value.Trim() + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11";
                                    // SHA-1 of key plus GUID, Base64 encoded, is the
                                    // Sec-WebSocket-Accept value the client checks to confirm the
                                    // upgrade.
                                    string swkaSha1Base64 = Convert.ToBase64String(SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(swk)));
                                    string sHandshake = "HTTP/1.1 101 Switching Protocols\r\nConnection: Upgrade\r\nUpgrade: websocket\r\nSec-WebSocket-Accept: " + swkaSha1Base64 + "\r\n\r\n";
                                    Log.LibLogWriter(sHandshake.Replace("\r\n", " "));

                                    byte[] handshakeBytes = Encoding.UTF8.GetBytes(sHandshake);
                                    // The reply is written raw rather than through SendToClient
                                    // because it is the HTTP answer that comes before any
                                    // WebSocket frame.
                                    stream.Write(handshakeBytes, 0, handshakeBytes.Length);
                                    Log.LibLogWriter("*** Handshak stop ***");

                                    // Settings are pushed only after a successful upgrade;
                                    // SyncSettingsData runs on its own task and waits a second
                                    // before its first send.
                                    SyncSettingsData();
                                }
                                else
                                {
                                    Log.LibLogWriter("Client validate failed.");

                                    string sUnauthorized = "HTTP/1.1 401 Unauthorized\r\nConnection: Close\r\nContent-type: text/html\r\nContent-Length: 0\r\n";
                                    Log.LibLogWriter(sUnauthorized.Replace("\r\n", " "));

                                    byte[] unauthorizedBytes = Encoding.UTF8.GetBytes(sUnauthorized);
                                    stream.Write(unauthorizedBytes, 0, unauthorizedBytes.Length);
                                    Log.LibLogWriter("*** Handshak stop ***");
                                    Log.LibLogWriter("Handshak close.");

                                    // Clearing the captured loop flag ends the receive loop at its
                                    // next check, which closes this connection.
                                    bIsReadable = false;
                                }
                                // Handshake units never fall through to frame parsing.
                                return;
                            }

                            if (receivedBytes.Length < 2)
                            {
                                Log.LibLogWriter("frame too short");
                                return;
                            }

                            // Bit 7 of the second byte is the mask flag and the low four bits of
                            // the first byte are the opcode; a client text frame starting 0x81
                            // 0x85 has opcode 1 with the mask set.
                            bool bMask = (receivedBytes[1] & 128) != 0;
                            int opcode = receivedBytes[0] & 15;
                            // Subtracting 128 removes the mask bit, leaving the 7-bit length code:
                            // 0x85 gives 5, while 126 or 127 mean an extended length follows.
                            int msglen = receivedBytes[1] - 128;
                            int offset = 2;

                            // A close frame ends the loop through the shared flag, while parsing
                            // continues below; a close with no payload stops at the zero-length
                            // check.
                            if (opcode == (int)EOpcodeType.ClosedConnection)
                            {
                                Log.LibLogWriter("Client close.");
                                bIsReadable = false;
                            }

                            if (msglen == 126)
                            {
                                if (receivedBytes.Length < 4)
                                {
                                    Log.LibLogWriter("frame too short");
                                    return;
                                }
                                // The two length bytes are big-endian on the wire and are swapped
                                // for BitConverter, which reads in machine order; on a
                                // little-endian machine bytes 0x01 0x00 give 256.
                                msglen = BitConverter.ToUInt16(new byte[] { receivedBytes[3], receivedBytes[2] }, 0);
                                offset = 4;
                            }
                            else if (msglen == 127)
                            {
                                Log.LibLogWriter("msglen == 127, needs qword to store msglen");
                            }

                            // Zero-length frames carry nothing to dispatch.
                            if (msglen == 0)
                            {
                                Log.LibLogWriter("msglen == 0");
                                return;
                            }

                            if (bMask)
                            {
                                // The long cast keeps the sum from overflowing; the key and
                                // payload must fit in the unit, so offset 2, key 4 and length 5
                                // need 11 bytes.
                                if ((long)offset + 4 + msglen > receivedBytes.Length)
                                {
                                    Log.LibLogWriter("frame length exceeds received data");
                                    return;
                                }

                                byte[] decoded = new byte[msglen];
                                // The four key bytes follow the length field; payload byte k is
                                // XORed with key byte k mod 4, so byte 5 reuses the key's second
                                // byte.
                                byte[] masks = new byte[] { receivedBytes[offset], receivedBytes[offset + 1], receivedBytes[offset + 2], receivedBytes[offset + 3] };
                                offset += 4;

                                for (int k = 0; k < msglen; k++)
                                {
                                    decoded[k] = (byte)(receivedBytes[offset + k] ^ masks[k % 4]);
                                }

                                // The decoded text goes to the dispatcher, which picks a handler
                                // by substring match.
                                OverwolfMessagePare(Encoding.UTF8.GetString(decoded));
                                return;
                            }

                            // Frames without the mask bit are logged and dropped.
                            Log.LibLogWriter("mask bit not set");
                        }, bytes);
                    } while (bIsReadable);
                    // Cleanup for this client runs whenever the loop ends; clearing stream makes
                    // SendToClient log instead of writing to the closed connection.
                    stream.Close();
                    client.Close();
                    Log.LibLogWriter("Client close.");
                    stream = null;
                }
            });
        }

        /// <summary>
        /// The length of the handshake or frame that the buffered bytes begin with, or 0 while it
        /// is cut short. A handshake is all that is buffered; a frame is its header, its mask key
        /// and the payload length that the header gives.
        /// </summary>
        private static int FrameLength(byte[] data)
        {
            // Fewer than two bytes cannot hold even a frame header, so nothing is complete yet.
            if (data.Length < 2)
            {
                return 0;
            }
            // A handshake has no length prefix, so everything buffered at this point is counted as
            // part of it.
            if (Regex.IsMatch(Encoding.UTF8.GetString(data), "^GET", RegexOptions.IgnoreCase))
            {
                return data.Length;
            }
            // The low seven bits of the second byte are the length code; 126 and 127 move the
            // payload start past a 16-bit or 64-bit length, to byte 4 or byte 10.
            ulong msglen = (ulong)(data[1] & 127);
            int offset = (msglen == 126) ? 4 : (msglen == 127) ? 10 : 2;
            // The extended length bytes have not all arrived yet.
            if (data.Length < offset)
            {
                return 0;
            }
            if (offset > 2)
            {
                // 126 and 127 give the real length in the next two or eight bytes, big-endian.
                msglen = 0;
                for (int i = 2; i < offset; i++)
                {
                    // Example: bytes 0x01 0x2C after a 126 code give (1 << 8) | 44 = 300.
                    msglen = (msglen << 8) | data[i];
                }
            }
            // With the mask bit set, four key bytes sit before the payload.
            if ((data[1] & 128) != 0)
            {
                offset += 4;
            }
            // The first test is needed again because the key moved offset; comparing msglen with
            // the bytes left avoids overflow from a huge 64-bit length. 0x81 0x85 plus key and
            // five payload bytes gives offset 6 and returns 11, while only ten bytes return 0.
            if (data.Length < offset || msglen > (ulong)(data.Length - offset))
            {
                return 0;
            }
            // The cast stays in range because msglen was just bounded by the buffer length.
            return offset + (int)msglen;
        }

        /// <summary>
        /// Pushes host name, supported mode, HUD, per-game capture and storage settings to the
        /// client in that order, each as its own text frame.
        /// </summary>
        protected void SyncSettingsData()
        {
            // Runs on its own task so the handshake task can return; the one-second sleep puts a
            // gap between the 101 reply and the first frame.
            Task.Factory.StartNew(() =>
            {
                // wait stream connect success.
                System.Threading.Thread.Sleep(1000);

                // Only these two CenterType values send the host-name and mode messages; any other
                // value goes straight to the registry-based settings.
                if (Program.CenterType == "PELRAVEL Center")
                {
                    SendToClient("{\"messageType\":\"HOST_NAME_PELRAVEL_CENTER\"}");

                    // CheckPELRAVELCompanionSupportedMode returns true, so the true branch is the
                    // one taken.
                    if (CheckPELRAVELCompanionSupportedMode())
                    {
                        SendToClient("{\"messageType\":\"SUPPORTED_MODE\", \"supported_mode\":true}");
                    }
                    else
                    {
                        SendToClient("{\"messageType\":\"SUPPORTED_MODE\", \"supported_mode\":false}");
                    }
                }
                else if(Program.CenterType == "One Dragon Center")
                {
                    SendToClient("{\"messageType\":\"HOST_NAME_PELRAVEL_CENTER\"}");
                    SendToClient("{\"messageType\":\"SUPPORTED_MODE\", \"supported_mode\":true}");
                }

                // These three read the registry under the CenterType and ComponentName key on each
                // call, so they report current stored values.
                SyncIsEnableUDWindow();
                SyncGamesCaptureEnable();
                SyncStorageMode();

                 // The current folder size is sent as 0 here.
                 SendToClient("{\"messageType\":\"VIDEO_GETTING_CURRENT_FOLDER_SIZE\",\"video_current_folder_size\":0}");
            });
        }
        
        /// <summary>
        /// Reads IsEnableHUDwindow from the 32-bit registry view and sends it as a JSON boolean;
        /// any value above zero is true, and a missing value is sent as false.
        /// </summary>
        public void SyncIsEnableUDWindow()
        {
            // IsEnableHUDwindow
            var oValue = OverwolfObj.RegistryReadValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\" + Program.CenterType + "\\Component\\" + Program.ComponentName + "\\Settings\\Capture", "IsEnableHUDwindow", RegistryView.Registry32);
            if (oValue != null)
            {
                // 1 : true, open hud window.
                // 0 : false, close hud window.
                string sValue = (Convert.ToInt32(oValue) > 0 ? "true" : "false");
                // The boolean text is spliced in unquoted so the JSON carries true or false, not a
                // string.
                SendToClient("{\"messageType\":\"VIDEO_REPLAY_HUD_ENABLE\",\"video_replay_hud_enable\":" + sValue + "}");
            }
            else
            {
                // default false
                SendToClient("{\"messageType\":\"VIDEO_REPLAY_HUD_ENABLE\",\"video_replay_hud_enable\":false}");
            }
        }

        /// <summary>
        /// For each entry of gameDisplayName, reads that game's IsEnable value, sends one
        /// VIDEO_SETTING_ENABLE message keyed by the entry's key, and mirrors the value into
        /// gameCaptureEnable, which the capture decisions below consult.
        /// </summary>
        public void SyncGamesCaptureEnable()
        {
            for (int i = 0; i < OverwolfDefine.gameDisplayName.Count; i++)
            {
                // ElementAt(i) walks the dictionary by position, so key and value stay paired
                // within one pass; the registry subkey uses the value, while the message and the
                // local map use the key.
                var oValue = OverwolfObj.RegistryReadValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\" + Program.CenterType + "\\Component\\" + Program.ComponentName + "\\Settings\\Games\\" + OverwolfDefine.gameDisplayName.ElementAt(i).Value, "IsEnable", RegistryView.Registry32);
                // Games with no stored value send nothing and keep whatever gameCaptureEnable
                // already holds for them.
                if (oValue != null)
                {
                    // 1: enable.
                    // 0: disable.
                    string sValue = (Convert.ToInt32(oValue) >= 1 ? "true" : "false");

                    SendToClient("{\"messageType\":\"VIDEO_SETTING_ENABLE\",\"video_capture_enable\":true,\"video_capture_game_id\":" + OverwolfDefine.gameDisplayName.ElementAt(i).Key + ",\"video_capture_game_enable\":" + sValue + "}");

                    // Update Local

                    if (OverwolfDefine.gameCaptureEnable.ContainsKey(OverwolfDefine.gameDisplayName.ElementAt(i).Key))
                    {
                        // Only games already present in gameCaptureEnable are updated; keys
                        // missing there are not added.
                        OverwolfDefine.gameCaptureEnable[OverwolfDefine.gameDisplayName.ElementAt(i).Key] = (Convert.ToInt32(oValue) >= 1 ? true : false);
                    }
                }
            }
        }

        /// <summary>
        /// Sends the folder size limit according to ManageMode: a mode containing Auto sends
        /// FolderSize, one containing Manual sends -1, and any other mode or a missing value sends
        /// nothing. Auto is tested first.
        /// </summary>
        public void SyncStorageMode()
        {
            var oValue = OverwolfObj.RegistryReadValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\" + Program.CenterType + "\\Component\\" + Program.ComponentName + "\\Settings\\Storage", "ManageMode", RegistryView.Registry32);
            if (oValue != null)
            {
                string sMode = Convert.ToString(oValue);

                if (sMode.IndexOf("Auto", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    oValue = OverwolfObj.RegistryReadValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\" + Program.CenterType + "\\Component\\" + Program.ComponentName + "\\Settings\\Storage", "FolderSize", RegistryView.Registry32);
                    if (oValue != null)
                    {
                        // A non-numeric FolderSize makes Convert.ToInt32 throw, and as nothing
                        // here catches it, the SyncSettingsData task stops before its final
                        // message.
                        Int32 oFolderSize = Convert.ToInt32(oValue);

                        SendToClient("{\"messageType\":\"VIDEO_SETTING_MAXSIZE\",\"video_folder_size\":" + oFolderSize.ToString() + "}");
                    }
                }
                else if (sMode.IndexOf("Manual", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    SendToClient("{\"messageType\":\"VIDEO_SETTING_MAXSIZE\",\"video_folder_size\":-1}");
                }
            }
        }

        /// <summary>
        /// Returns true unconditionally, so each SUPPORTED_MODE reply built from it reports true.
        /// </summary>
        public bool CheckPELRAVELCompanionSupportedMode()
        {
            return true;
        }

        /// <summary>
        /// Frames the message as one text frame and writes it to the current client's stream; write
        /// errors are logged and swallowed, so callers never see a failure.
        /// </summary>
        public void SendToClient(string sMessgae)
        {
            if (sMessgae != "" && sMessgae != string.Empty)
            {
                if (stream != null)
                {
                    try
                    {
                        Log.LibLogWriter(string.Format("Send To Client : {0}.", sMessgae));

                        byte[] buffer = GetFrameFromString(sMessgae, EOpcodeType.Text);

                        stream.Write(buffer, 0, buffer.Length);
                    }
                    catch(Exception e){
                        Log.LibLogWriter(string.Format("SendToClient failed ...{0}.", e.Message), true);
                    }
                }
                else
                {
                    // With no client connected the message is dropped, and updateMatchInformation
                    // gets a tag suffixed with the time down to milliseconds, so successive tags
                    // differ.
                    Log.LibLogWriter(string.Format("Send To Client : Failed!"));
                    OverwolfObj.updateMatchInformation("", "update-not-handshak_" + DateTime.Now.ToString("hhmmssfff"));
                }
            }
        }

        /// <summary>
        /// Builds an unmasked server frame: the first byte is the FIN bit plus the opcode, then a
        /// 7-bit, 16-bit or 64-bit length, then the raw bytes. Opcode Text gives first byte 129.
        /// </summary>
        protected byte[] GetFrameFromString(string Message, EOpcodeType Opcode = EOpcodeType.Text)
        {
            byte[] response;
            // The length fields are computed from these encoded bytes, not from the string's
            // character count.
            byte[] bytesRaw = Encoding.Default.GetBytes(Message);
            // Ten bytes is the largest header, two plus an eight-byte length; only the first
            // indexStartRawData bytes are copied out.
            byte[] frame = new byte[10];

            int indexStartRawData = -1;
            int length = bytesRaw.Length;

            frame[0] = (byte)(128 + (int)Opcode);
            // Up to 125 bytes fit in the second byte itself; the mask bit stays clear because
            // server frames go unmasked.
            if (length <= 125)
            {
                frame[1] = (byte)length;
                indexStartRawData = 2;
            }
            else if (length >= 126 && length <= 65535)
            {
                // Example: a 300-byte payload gives 126, then 0x01 and 0x2C, and a 304-byte frame.
                frame[1] = 126;
                frame[2] = (byte)((length >> 8) & 255);
                frame[3] = (byte)(length & 255);
                indexStartRawData = 4;
            }
            else
            {
                // Past 65535 the eight-byte length is written with its upper four bytes zero,
                // since an int length fits in the lower four.
                frame[1] = 127;
                frame[2] = 0;
                frame[3] = 0;
                frame[4] = 0;
                frame[5] = 0;
                frame[6] = (byte)((length >> 24) & 255);
                frame[7] = (byte)((length >> 16) & 255);
                frame[8] = (byte)((length >> 8) & 255);
                frame[9] = (byte)(length & 255);

                indexStartRawData = 10;
            }

            // Header and payload are copied into one array so the frame goes out in a single
            // Write.
            response = new byte[indexStartRawData + length];

            int i, reponseIdx = 0;

            //Add the frame bytes to the reponse
            for (i = 0; i < indexStartRawData; i++)
            {
                response[reponseIdx] = frame[i];
                reponseIdx++;
            }

            //Add the data bytes to the response
            for (i = 0; i < length; i++)
            {
                response[reponseIdx] = bytesRaw[i];
                reponseIdx++;
            }

            return response;
        }

        /// <summary>
        /// Picks a handler by searching the raw JSON for an exact "messageType":"NAME" pair with no
        /// spaces, testing in this order; the first match wins and unmatched messages are ignored.
        /// Each handler runs on its own task with the text as state, and its exceptions are logged
        /// with that text.
        /// </summary>
        private void OverwolfMessagePare(string msg)
        {
            if (msg.Contains("\"messageType\":\"GAME_EVENT\""))
            {
                // GAME_EVENT 
                Task.Factory.StartNew((args) =>
                {
                    try
                    {
                        string data = (string)args;

                        Log.LibLogWriter(string.Format("Receive from client : {0}.", data));

                        // Renaming "event" to "events" lets the payload bind to the events
                        // property of OverwolfGameEvent; every quoted event token is replaced,
                        // including inside values.
                        data = data.Replace("\"event\"", "\"events\"");

                        OverwolfGameEvent e = OverwolfMainLoop.JavaScriptDeserialize<OverwolfGameEvent>(data);

                        OnOverwolfGameEvent(e);
                    }
                    catch (Exception e)
                    {
                        Log.LibLogWriter(string.Format("OverwolfMessagePare MsgType=\"GAME_EVENT\" ({0}) [{1}]", e.Message, (string)args), true);
                    }
                }, msg);
            }
            else if (msg.Contains("\"messageType\":\"GAME_STATUS\""))
            {
                Task.Factory.StartNew((args) =>
                {
                    try
                    {
                        string data = (string)args;

                        Log.LibLogWriter(string.Format("Receive from client : {0}.", data));

                        OverwolfGameStatus e = OverwolfMainLoop.JavaScriptDeserialize<OverwolfGameStatus>(data);

                        OnOverwolfGameStatus(e);
                    }
                    catch (Exception e)
                    {
                        Log.LibLogWriter(string.Format("OverwolfMessagePare MsgType=\"GAME_STATUS\" ({0}) [{1}]", e.Message, (string)args), true);
                    }
                }, msg);
            }
            else if (msg.Contains("\"messageType\":\"VIDEO\""))
            {
                // Because the pattern includes the closing quote, a
                // VIDEO_GETTING_CURRENT_FOLDER_SIZE message does not match here, as its name
                // continues with an underscore.
                Task.Factory.StartNew((args) =>
                {
                    try
                    {
                        string data = (string)args;

                        Log.LibLogWriter(string.Format("Receive from client : {0}.", data));
                        
                        OverwolfGameVideo e = OverwolfMainLoop.JavaScriptDeserialize<OverwolfGameVideo>(data);

                        OnOverwolfGameVideo(e);
                    }
                    catch (Exception e)
                    {
                        Log.LibLogWriter(string.Format("OverwolfMessagePare MsgType=\"VIDEO\" ({0}) [{1}]", e.Message, (string)args), true);
                    }
                }, msg);
            }
            else if (msg.Contains("\"messageType\":\"HOTKEYS_UPDATE\""))
            {
                Task.Factory.StartNew((args) =>
                {
                    try
                    {
                        string data = (string)args;

                        Log.LibLogWriter(string.Format("Receive from client : {0}.", data));

                        OnHotkeyChanged(OverwolfMainLoop.JavaScriptDeserialize<HotkeyData>(data));
                    }
                    catch (Exception e)
                    {
                        Log.LibLogWriter(string.Format("OverwolfMessagePare MsgType=\"HOTKEYS_UPDATE\" ({0}) [{1}]", e.Message, (string)args), true);
                    }
                }, msg);
            }
            else if (msg.Contains("\"messageType\":\"VIDEO_GETTING_CURRENT_FOLDER_SIZE\""))
            {
                //"{\"messageType\":\"VIDEO_GETTING_CURRENT_FOLDER_SIZE\",\"video_current_folder_size\":0}"
                Task.Factory.StartNew((args) =>
                {
                    try
                    {
                        string data = (string)args;

                        Log.LibLogWriter(string.Format("Receive from client : {0}.", data));
                        
                        // The reported size is bound to TransferData and stored by OnDataTransfer.
                        TransferData e = OverwolfMainLoop.JavaScriptDeserialize<TransferData>(data);

                        OnDataTransfer(e);
                    }
                    catch (Exception e)
                    {
                        Log.LibLogWriter(string.Format("OverwolfMessagePare MsgType=\"VIDEO_GETTING_CURRENT_FOLDER_SIZE\" ({0}) [{1}]", e.Message, (string)args), true);
                    }
                }, msg);
            }
            else if (msg.Contains("\"messageType\":\"SUPPORTED_MODE\""))
            {
                //"{\"messageType\":\"SUPPORTED_MODE\"}"
                Task.Factory.StartNew((args) =>
                {
                    try
                    {
                        string data = (string)args;

                        Log.LibLogWriter(string.Format("Receive from client : {0}.", data));

                        // A SUPPORTED_MODE request is answered directly with the same reply
                        // SyncSettingsData sends.
                        if (CheckPELRAVELCompanionSupportedMode())
                        {
                            SendToClient("{\"messageType\":\"SUPPORTED_MODE\", \"supported_mode\":true}");
                        }
                        else
                        {
                            SendToClient("{\"messageType\":\"SUPPORTED_MODE\", \"supported_mode\":false}");
                        }
                    }
                    catch (Exception e)
                    {
                        Log.LibLogWriter(string.Format("OverwolfMessagePare MsgType=\"SUPPORTED_MODE\" ({0}) [{1}]", e.Message, (string)args), true);
                    }
                }, msg);
            }
        }

        /// <summary>
        /// Feeds a game event to two consumers: the lighting object on a separate task, and the
        /// capture object inline, but only while it reports a running game.
        /// </summary>
        public void OnOverwolfGameEvent(OverwolfGameEvent e)
        {
            Task.Factory.StartNew((args) =>
            {
                // _ambientLinkObj is read again inside the task and may be cleared by a stop
                // handler in between; the null-conditional call then does nothing.
                if (_ambientLinkObj != null)
                {
                    try
                    {
                        if (((OverwolfGameEvent)args).key != null)
                        {
                            // Event keys are lowercased, so the lighting object sees them in lower
                            // case however the client sent them.
                            _ambientLinkObj?.EventInput(((OverwolfGameEvent)args).key.ToLower(),((OverwolfGameEvent)args).events);
                        }
                    }
                    catch (Exception e1)
                    {
                        Log.LibLogWriter(string.Format("[{0}] AmbientLinkObj.EventInput ({1})", _ambientLinkObj?.game_id, e1.Message), true);
                    }
                }
            }, e);

            // Events arriving while no game is launched are not passed to capture.
            if (_overwolfObj.IsGameRunning)
            {
                _overwolfObj.GameEventInput(e);
            }
        }

        /// <summary>
        /// Handles a start or stop report in two independent parts: the lighting object is created
        /// or closed by game id on a task, then the capture application is launched, restarted or
        /// closed inline.
        /// </summary>
        public void OnOverwolfGameStatus(OverwolfGameStatus e)
        {
               if (e.isRunning)
               {
                  // A lighting object is created only when none exists, so a second game starting
                  // keeps the first game's object until that one is closed.
                  if (_ambientLinkObj == null)
                  {
                     // lastGameID selects the class; an id with no branch leaves _ambientLinkObj
                     // null, so later events skip lighting.
                     Task.Factory.StartNew((args) =>
                     {
                            /* Add New Game To Support Ambient Lighting Function. Example: Fortnite */
                            try
                            {
                                // Fortnite
                                if (((OverwolfGameStatus)args).lastGameID == 21216)
                                {
                                    _ambientLinkObj = new Fortnite_AmbientLink();
                                }
                                // Apex Legends
                                else if (((OverwolfGameStatus)args).lastGameID == 21566)
                                {
                                    _ambientLinkObj = new Apex_Legend_AmbientLink();
                                }
                                // League of Legends
                                else if (((OverwolfGameStatus)args).lastGameID == 5426)
                                {
                                    _ambientLinkObj = new League_of_Legends_AmbientLink();
                                }
                                // PlayerUnknown's Battlegrounds
                                else if (((OverwolfGameStatus)args).lastGameID == 10906)
                                {
                                    _ambientLinkObj = new PUBG_AmbientLink();
                                }
                                // VALORANT
                                else if (((OverwolfGameStatus)args).lastGameID == 21640)
                                {
                                    _ambientLinkObj = new Valorant_AmbientLink();
                                }
                                //Overwatch
                                else if (((OverwolfGameStatus)args).lastGameID == 10844)
                                {
                                    _ambientLinkObj = new Overwatch_AmbientLink();
                                }
                                //Heroes of the Storm
                                else if (((OverwolfGameStatus)args).lastGameID == 10624)
                                {
                                    _ambientLinkObj = new Heroes_of_the_Storm_AmbientLink();
                                }
                                //Rainbow Six
                                else if (((OverwolfGameStatus)args).lastGameID == 10826)
                                {
                                    _ambientLinkObj = new Rainbow_Six_AmbientLink();
                                }
                                 //DOTAII
                                 else if (((OverwolfGameStatus)args).lastGameID == 7314)
                                 {
                                     _ambientLinkObj = new DotaII_AmbientLink();
                                 }
                            }
                            catch (Exception e1)
                            {
                                Log.LibLogWriter(string.Format("[{0}] AmbientLinkObj.LaunchApplication ({1})", ((OverwolfGameStatus)args).lastGameID.ToString(), e1.Message), true);
                            }
                     }, e);
                  }
               }
               else
               {
                  // Only a stop for the same game id closes and clears the lighting object; stops
                  // for other games leave it alone.
                  if (_ambientLinkObj != null && e.lastGameID == _ambientLinkObj.game_id)
                  {
                     Task.Factory.StartNew((args) =>
                     {
                          try
                          {
                              _ambientLinkObj?.CloseApplication();
                              _ambientLinkObj = null;
                          }
                          catch (Exception e1)
                          {
                              Log.LibLogWriter(string.Format("[{0}] AmbientLinkObj.CloseApplication ({1})", ((OverwolfGameStatus)args).lastGameID.ToString(), e1.Message), true);
                          }
                     }, e);
                  }
               }

               if (e.isRunning)
               {
                  // Game Running
                  if (!_overwolfObj.IsGameRunning)
                  {
                    // Capture is enabled if gameCaptureEnable holds true under the id or under the
                    // id divided by ten; id 54261 checks keys "54261" and "5426".
                    if ((OverwolfDefine.gameCaptureEnable.ContainsKey(e.lastGameID.ToString()) && OverwolfDefine.gameCaptureEnable[e.lastGameID.ToString()]) ||
                        (OverwolfDefine.gameCaptureEnable.ContainsKey((e.lastGameID / 10).ToString()) && OverwolfDefine.gameCaptureEnable[(e.lastGameID / 10).ToString()]))
                    {
                        _overwolfObj.LaunchApplication(e.lastGameID);
                    }
                  }
                  else
                  {
                     // Check if the lastGameID is changed, $$ restart the Application.
                     if (e.lastGameID != _overwolfObj.game_id)
                     {
                         // A new id replaces the running capture only if that new game is enabled;
                         // otherwise the old one keeps running.
                         if ((OverwolfDefine.gameCaptureEnable.ContainsKey(e.lastGameID.ToString()) && OverwolfDefine.gameCaptureEnable[e.lastGameID.ToString()]) ||
                             (OverwolfDefine.gameCaptureEnable.ContainsKey((e.lastGameID / 10).ToString()) && OverwolfDefine.gameCaptureEnable[(e.lastGameID / 10).ToString()]))
                        {
                            // Close game
                            _overwolfObj.CloseApplication();
                            // Close comes before launch so the capture object serves one game at a
                            // time.
                            _overwolfObj.LaunchApplication(e.lastGameID);
                        }
                     }
                  }
               }
               else
               {
                  // Game Not Run
                  if (e.lastGameID == _overwolfObj.game_id)
                  {
                     // Stops are matched by id, so a stop for a game other than the one being
                     // captured is ignored.
                     _overwolfObj.CloseApplication();
                  }
               }
        }

        /// <summary>
        /// Passes video data to the capture object only when classId, or classId divided by ten, is
        /// enabled in gameCaptureEnable, then answers with a folder size of 0 in every case.
        /// </summary>
        public void OnOverwolfGameVideo(OverwolfGameVideo e)
        {
            //capture_game_enable
            if ((OverwolfDefine.gameCaptureEnable.ContainsKey(e.gameInfo.classId.ToString()) && OverwolfDefine.gameCaptureEnable[e.gameInfo.classId.ToString()]) ||
                (OverwolfDefine.gameCaptureEnable.ContainsKey((e.gameInfo.classId/10).ToString()) && OverwolfDefine.gameCaptureEnable[(e.gameInfo.classId/10).ToString()]))
            {
                _overwolfObj.GameVideoInput(e);
            }

            // 回傳當前目錄大小 Current Folder Size , Default as 0, 2021-05-11.
            SendToClient("{\"messageType\":\"VIDEO_GETTING_CURRENT_FOLDER_SIZE\",\"video_current_folder_size\":0}");
        }

        /// <summary>
        /// Stores the new hotkey text under a registry value chosen by source name, spacing out
        /// each plus sign, so Ctrl+F9 becomes Ctrl + F9; other sources write nothing but still
        /// trigger the UI notice.
        /// </summary>
        public void OnHotkeyChanged(HotkeyData e)
        {
            // pelravel-companion-record
            // pelravel-companion-hud-toggle
            if (e.source == "pelravel-companion-record")
            {
                OverwolfObj.RegistryWriteValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\" + Program.CenterType + "\\Component\\" + Program.ComponentName + "\\Settings\\Capture", "ManualCapture", e.hotkey.Replace("+"," + "), RegistryValueKind.String, RegistryView.Registry32);
            }
            else if (e.source == "pelravel-companion-hud-toggle")
            {
                OverwolfObj.RegistryWriteValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\" + Program.CenterType + "\\Component\\" + Program.ComponentName + "\\Settings\\Capture", "ShowHideHUDwindow", e.hotkey.Replace("+", " + "), RegistryValueKind.String, RegistryView.Registry32);
            }

            // Notify PELRAVEL Center UI update manual capture hotkey, 2021-05-08
            OverwolfObj.updateMatchInformation("", "update-capture_" + DateTime.Now.ToString("hhmmssfff"));
        }

        /// <summary>
        /// Stores the reported folder size as a string value under Storage, then tags the UI notice
        /// with a millisecond timestamp so each notice differs.
        /// </summary>
        public void OnDataTransfer(TransferData e)
        {
            OverwolfObj.RegistryWriteValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\" + Program.CenterType + "\\Component\\" + Program.ComponentName + "\\Settings\\Storage", "CurrentFolderSize", Convert.ToString(e.video_current_folder_size), RegistryValueKind.String, RegistryView.Registry32);

            // Notify PELRAVEL Center UI update storage information
            OverwolfObj.updateMatchInformation("", "update-storage_" + DateTime.Now.ToString("hhmmssfff"));
        }

        /// <summary>
        /// Removes every match of one game: for each video of each match it deletes the video and
        /// thumbnail files on separate tasks when they exist, then drops the game from
        /// dOverwolfGameMatchList, saves, and notifies the UI and client.
        /// </summary>
        public  void deleteGameAllMatchInfo(string sRequest)
        {
            try
            {
                if (_overwolfObj != null && _overwolfObj.dOverwolfGameMatchList != null)
                {
                    // The request JSON is bound to deleteObj; only game_id is used here.
                    deleteObj deleteObj = JavaScriptDeserialize<deleteObj>(sRequest);

                    if (_overwolfObj.dOverwolfGameMatchList.ContainsKey(deleteObj.game_id) && _overwolfObj.dOverwolfGameMatchList[deleteObj.game_id] != null)
                    {
                        // ElementAt(i) walks the game's matches by position; the collection is not
                        // changed inside the loops, so positions stay valid.
                        for (int i=0; i< _overwolfObj.dOverwolfGameMatchList[deleteObj.game_id].Count; i++)
                        {
                            for (int j = 0; j < _overwolfObj.dOverwolfGameMatchList[deleteObj.game_id].ElementAt(i).Value.match_video_infos.Count; j++)
                        {
                            try
                            {
                                    // Delete video.
                                    if (File.Exists(_overwolfObj.dOverwolfGameMatchList[deleteObj.game_id].ElementAt(i).Value.match_video_infos[j].path))
                                {
                                    // Each delete runs on its own task with the path as state, so
                                    // the list update and save below do not wait for the disk, and
                                    // a delete failure is only logged.
                                    Task.Factory.StartNew((path) =>
                                    {
                                        try
                                        {
                                            File.Delete((string)path);
                                        }
                                        catch (Exception e1)
                                        {
                                            Log.LibLogWriter("DeleteGameAllMatchInfo path file delete failed! " + e1.Message, true);
                                        }
                                    }, _overwolfObj.dOverwolfGameMatchList[deleteObj.game_id].ElementAt(i).Value.match_video_infos[j].path);
                                    }

                                    // Delete video thumbnail
                                    if (File.Exists(_overwolfObj.dOverwolfGameMatchList[deleteObj.game_id].ElementAt(i).Value.match_video_infos[j].thumbnailPath))
                                {
                                    Task.Factory.StartNew((thumbnailPath) =>
                                    {
                                        try
                                        {
                                            File.Delete((string)thumbnailPath);
                                        }
                                        catch (Exception e1)
                                        {
                                            Log.LibLogWriter("DeleteGameAllMatchInfo thumbnail path file delete failed! " + e1.Message, true);
                                        }
                                    }, _overwolfObj.dOverwolfGameMatchList[deleteObj.game_id].ElementAt(i).Value.match_video_infos[j].thumbnailPath);
                                }
                            }
                            catch (Exception e1)
                            {
                                Log.LibLogWriter(" deleteMatchInfo failed! " + e1.Message, true);
                            }
                        }
                        }

                        // The whole game entry is removed after the loops, even if some files
                        // could not be deleted.
                        _overwolfObj.dOverwolfGameMatchList.Remove(deleteObj.game_id);

                        _overwolfObj.SaveGameMatchInfosToDB();

                        // update UI panel to remove match record.
                        OverwolfObj.updateMatchInformation("", "");

                        // The folder-size message is sent from a separate task after a 100 ms
                        // pause, so this method returns without waiting on the socket.
                        if (stream != null)
                        {
                            Task.Factory.StartNew(() =>
                            {
                                System.Threading.Thread.Sleep(100);
                                SendToClient("{\"messageType\":\"VIDEO_GETTING_CURRENT_FOLDER_SIZE\",\"video_current_folder_size\":0}");
                            });
                        }

                    }
                }
            }
            catch (Exception e)
            {
                Log.LibLogWriter("DeleteGameAllMatchInfo failed! " + e.Message, true);
            }
        }

        /// <summary>
        /// Removes one match: every level of the lookup is checked for missing keys and nulls, its
        /// files are deleted, the match is removed, and the game goes too when that leaves it with
        /// no matches.
        /// </summary>
        public void deleteMatchInfo(string sRequest)
        {
            try
            {
                if (_overwolfObj != null && _overwolfObj.dOverwolfGameMatchList != null)
                {
                    deleteObj deleteObj = JavaScriptDeserialize<deleteObj>(sRequest);

                    if (_overwolfObj.dOverwolfGameMatchList.ContainsKey(deleteObj.game_id) && _overwolfObj.dOverwolfGameMatchList[deleteObj.game_id] != null && _overwolfObj.dOverwolfGameMatchList[deleteObj.game_id].ContainsKey(deleteObj.match_id) && _overwolfObj.dOverwolfGameMatchList[deleteObj.game_id][deleteObj.match_id] != null && _overwolfObj.dOverwolfGameMatchList[deleteObj.game_id][deleteObj.match_id].match_video_infos != null)
                    {
                        for (int j = 0; j < _overwolfObj.dOverwolfGameMatchList[deleteObj.game_id][deleteObj.match_id].match_video_infos.Count; j++)
                        {
                            try
                            {
                                // Delete video.
                                if (File.Exists(_overwolfObj.dOverwolfGameMatchList[deleteObj.game_id][deleteObj.match_id].match_video_infos[j].path))
                                {
                                    Task.Factory.StartNew((path) =>
                                    {
                                        try
                                        {
                                            File.Delete((string)path);
                                        }
                                        catch (Exception e1)
                                        {
                                            Log.LibLogWriter("DeleteMatchInfo path file delete failed! " + e1.Message, true);
                                        }
                                    }, _overwolfObj.dOverwolfGameMatchList[deleteObj.game_id][deleteObj.match_id].match_video_infos[j].path);
                                }

                                // Delete video thumbnail
                                if (File.Exists(_overwolfObj.dOverwolfGameMatchList[deleteObj.game_id][deleteObj.match_id].match_video_infos[j].thumbnailPath))
                                {
                                    Task.Factory.StartNew((thumbnailPath) =>
                                    {
                                        try
                                        {
                                            File.Delete((string)thumbnailPath);
                                        }
                                        catch (Exception e1)
                                        {
                                            Log.LibLogWriter("DeleteMatchInfo thumbnail path file delete failed! " + e1.Message, true);
                                        }
                                    }, _overwolfObj.dOverwolfGameMatchList[deleteObj.game_id][deleteObj.match_id].match_video_infos[j].thumbnailPath);
                                }
                            }
                            catch (Exception e1)
                            {
                                Log.LibLogWriter("DeleteMatchInfo failed! " +  e1.Message, true);
                            }
                        }

                        _overwolfObj.dOverwolfGameMatchList[deleteObj.game_id].Remove(deleteObj.match_id);

                        // Pruning the emptied game keeps dOverwolfGameMatchList free of games with
                        // no matches, the same rule deleteVideo follows.
                        if (_overwolfObj.dOverwolfGameMatchList[deleteObj.game_id].Count == 0)
                        {
                            _overwolfObj.dOverwolfGameMatchList.Remove(deleteObj.game_id);
                        }

                        _overwolfObj.SaveGameMatchInfosToDB();

                        // update UI panel to remove match record.
                        OverwolfObj.updateMatchInformation("", "");

                        if (stream != null)
                        {
                            Task.Factory.StartNew(() =>
                            {
                                System.Threading.Thread.Sleep(100);
                                SendToClient("{\"messageType\":\"VIDEO_GETTING_CURRENT_FOLDER_SIZE\",\"video_current_folder_size\":0}");
                            });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.LibLogWriter("DeleteMatchInfo failed! " + e.Message, true);
            }
        }

        /// <summary>
        /// Removes one video by index: besides the key and null checks, video_index must be below
        /// the list's count.
        /// </summary>
        public  void deleteVideo(string sRequest)
        {
            try
            {
                if (_overwolfObj != null && _overwolfObj.dOverwolfGameMatchList != null)
                {
                    deleteObj deleteObj = JavaScriptDeserialize<deleteObj>(sRequest);

                    if (_overwolfObj.dOverwolfGameMatchList.ContainsKey(deleteObj.game_id) && _overwolfObj.dOverwolfGameMatchList[deleteObj.game_id] != null && _overwolfObj.dOverwolfGameMatchList[deleteObj.game_id].ContainsKey(deleteObj.match_id) && _overwolfObj.dOverwolfGameMatchList[deleteObj.game_id][deleteObj.match_id] != null && _overwolfObj.dOverwolfGameMatchList[deleteObj.game_id][deleteObj.match_id].match_video_infos != null && _overwolfObj.dOverwolfGameMatchList[deleteObj.game_id][deleteObj.match_id].match_video_infos.Count > deleteObj.video_index)
                    {
                        try
                        {
                            // Delete video.
                            if (File.Exists(_overwolfObj.dOverwolfGameMatchList[deleteObj.game_id][deleteObj.match_id].match_video_infos[deleteObj.video_index].path))
                            {
                                Task.Factory.StartNew((path) =>
                                {
                                    try
                                    {
                                        File.Delete((string)path);
                                    }
                                    catch (Exception e1)
                                    {
                                        Log.LibLogWriter("DeleteVideo path file delete failed! " + e1.Message, true);
                                    }
                                }, _overwolfObj.dOverwolfGameMatchList[deleteObj.game_id][deleteObj.match_id].match_video_infos[deleteObj.video_index].path);
                            }

                            // Delete video thumbnail
                            if (File.Exists(_overwolfObj.dOverwolfGameMatchList[deleteObj.game_id][deleteObj.match_id].match_video_infos[deleteObj.video_index].thumbnailPath))
                            {
                                Task.Factory.StartNew((thumbnailPath) =>
                                {
                                    try
                                    {
                                        File.Delete((string)thumbnailPath);
                                    }
                                    catch (Exception e1)
                                    {
                                        Log.LibLogWriter("DeleteVideo thumbnail path file delete failed! " + e1.Message, true);
                                    }
                                }, _overwolfObj.dOverwolfGameMatchList[deleteObj.game_id][deleteObj.match_id].match_video_infos[deleteObj.video_index].thumbnailPath);
                            }

                        }
                        catch (Exception e1)
                        {
                            Log.LibLogWriter("DeleteVideo file delete failed! " + e1.Message, true);
                        }

                        // The entry is removed from the list even when deleting its files failed,
                        // since that failure is caught above.
                        _overwolfObj.dOverwolfGameMatchList[deleteObj.game_id][deleteObj.match_id].match_video_infos.RemoveAt(deleteObj.video_index);

                        // Cascade: an emptied match is removed, and a game left with no matches is
                        // removed too; deleting the last video of a game's only match removes the
                        // game.
                        if (_overwolfObj.dOverwolfGameMatchList[deleteObj.game_id][deleteObj.match_id].match_video_infos.Count == 0)
                        {
                            _overwolfObj.dOverwolfGameMatchList[deleteObj.game_id].Remove(deleteObj.match_id);

                            if (_overwolfObj.dOverwolfGameMatchList[deleteObj.game_id].Count == 0)
                            {
                                _overwolfObj.dOverwolfGameMatchList.Remove(deleteObj.game_id);
                            }
                        }

                        _overwolfObj.SaveGameMatchInfosToDB();

                        // update UI panel to remove video record.
                        if (_overwolfObj.dOverwolfGameMatchList.ContainsKey(deleteObj.game_id) && _overwolfObj.dOverwolfGameMatchList[deleteObj.game_id].ContainsKey(deleteObj.match_id))
                        {
                            OverwolfObj.updateMatchInformation(deleteObj.game_id + "_" + deleteObj.match_id, "");

                            if (stream != null)
                            {
                                Task.Factory.StartNew(() =>
                                {
                                    System.Threading.Thread.Sleep(100);
                                    SendToClient("{\"messageType\":\"VIDEO_GETTING_CURRENT_FOLDER_SIZE\",\"video_current_folder_size\":0}");
                                });
                            }
                        }
                        else
                        {
                            OverwolfObj.updateMatchInformation("", "");

                            if (stream != null)
                            {
                                Task.Factory.StartNew(() =>
                                {
                                    System.Threading.Thread.Sleep(100);
                                    SendToClient("{\"messageType\":\"VIDEO_GETTING_CURRENT_FOLDER_SIZE\",\"video_current_folder_size\":0}");
                                });
                            }
                        }

                    }
                }
            }
            catch (Exception e)
            {
                Log.LibLogWriter("DeleteVideo failed!" + e.Message, true);
            }
        }

        //
        // 摘要:
        //     Performs serialization of a specified CLR class into JSON text
        public static string JavaScriptSerialize<T>(T t)
        {
            // A new serializer is made on each call, so none is shared between the tasks that call
            // these helpers.
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Serialize(t);
        }

        //
        // 摘要:
        //     Performs deserialization on a specified JSON text string into a CLR class of
        //     var R
        public static T JavaScriptDeserialize<T>(string jsonString)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // Throws on malformed JSON; every caller in this class wraps it in try/catch and logs
            // the failure.
            return serializer.Deserialize<T>(jsonString);
        }
    }
}
