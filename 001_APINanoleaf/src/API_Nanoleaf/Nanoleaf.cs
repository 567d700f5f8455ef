/*
 * Turns a layout of light panels into zone maps and drives the panels over the network. The two
 * analysis methods split the bounding box of the panel positions into a 4x4 grid and assign each
 * panel both a 16-zone and a 13-zone number, keyed by device id and panel id. Per device,
 * setExternalControl switches the device into streaming mode and opens a UDP socket. The
 * ApplyRGBColorArray methods turn PositionCanvasArray colours into byte frames, and
 * setExternalControlLoop sends the queued frames under the device's TablesLocker.
 * RegisteringHTTPEvent listens on the device's HTTP event stream for single taps, and SetClear
 * stops and empties every frame queue through the shared animation flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Drawing;
using System.Web.Script.Serialization;

namespace API_Nanoleaf
{
    public partial class Nanoleaf : WebClient
    {
        /// <summary>
        /// Fills the canvas zone maps in three passes: find the smallest and largest x and y, cut
        /// each range into four equal bands, then place each panel by its band on both axes. In the
        /// 16-zone map the bands form a 4x4 grid numbered row by row, with the highest-y row first:
        /// 0 to 3, then 4 to 7, 8 to 11, 12 to 15, left to right. In the 13-zone map the twelve
        /// outer cells are numbered 0 to 11 around the edge, and the four middle cells all share
        /// 12. Keys already in the 13-zone map keep their earlier zone.
        /// </summary>
        private void AnalysisCanvasZone(List<NanoleafPosition> tempPosition)
        {
            // Seeding min and max from the first position means a value that lowers the minimum
            // can never also raise the maximum, so the else-if below cannot miss a new maximum. An
            // empty list leaves all four at 0 and adds nothing.
            int iSectionValueMin_X = tempPosition.Count > 0 ? tempPosition[0].x : 0;
            int iSectionValueMax_X = tempPosition.Count > 0 ? tempPosition[0].x : 0;
            int iSectionValueMin_Y = tempPosition.Count > 0 ? tempPosition[0].y : 0;
            int iSectionValueMax_Y = tempPosition.Count > 0 ? tempPosition[0].y : 0;

            // Each axis is checked on its own, so the minimum x and the minimum y may come from
            // different panels.
            for (int i = 0; i < tempPosition.Count; i++)
            {
                if (iSectionValueMin_X > tempPosition[i].x)
                {
                    iSectionValueMin_X = tempPosition[i].x;
                }
                else if (iSectionValueMax_X < tempPosition[i].x)
                {
                    iSectionValueMax_X = tempPosition[i].x;
                }

                if (iSectionValueMin_Y > tempPosition[i].y)
                {
                    iSectionValueMin_Y = tempPosition[i].y;
                }
                else if (iSectionValueMax_Y < tempPosition[i].y)
                {
                    iSectionValueMax_Y = tempPosition[i].y;
                }
            }

            List<int> iSectionList_X = new List<int>();
            List<int> iSectionList_Y = new List<int>();

            // Dividing by 4.0 keeps the fraction: x from 0 to 300 gives a step of 75 and band
            // edges 0, 75, 150, 225, 300. Only the inner edges at indexes 1 to 3 are compared
            // against below.
            double dbSectionValue_X = (iSectionValueMax_X - iSectionValueMin_X) / 4.0;
            double dbSectionValue_Y = (iSectionValueMax_Y - iSectionValueMin_Y) / 4.0;

            for (int i = 0; i < 5; i++)
            {
                // Convert.ToInt32 on a double rounds to the nearest integer, with halves going to
                // the even neighbour, so a step of 2.5 from 0 gives edges 0, 2, 5, 8, 10.
                iSectionList_X.Add(Convert.ToInt32(iSectionValueMin_X + (dbSectionValue_X * i)));
                iSectionList_Y.Add(Convert.ToInt32(iSectionValueMin_Y + (dbSectionValue_Y * i)));
            }

            if (iSectionList_X.Count == 5 && iSectionList_Y.Count == 5)
            {
                for (int i = 0; i < tempPosition.Count; i++)
                {
                    // The key joins the position's id and panel id with an underscore, so the same
                    // panel id under two devices yields two separate entries.
                    string sKeyName = tempPosition[i].id + "_" + tempPosition[i].panelId.ToString();
                    // Both maps are filled in the same step, so the check on the 13-zone map
                    // stands for both. A key already present keeps the zone it was first given,
                    // even if the layout has changed since.
                    if (dicNanoleafCanvasExternalMapping13Zone.ContainsKey(sKeyName) == false)
                    {
                        // Columns are tested from the right: x at or above edge 3 is the rightmost
                        // column. If every panel shares the same x, all edges are equal and every
                        // panel lands in this column.
                        if(tempPosition[i].x >= iSectionList_X[3])
                        {
                            // Within a column, y at or above edge 3 is the top row, and the zones
                            // of that row (0 to 3) match in both maps.
                            if (tempPosition[i].y >= iSectionList_Y[3])
                            {
                                dicNanoleafCanvasExternalMapping13Zone.Add(sKeyName, 3);
                                dicNanoleafCanvasExternalMapping16Zone.Add(sKeyName, 3);
                            }
                            else if (tempPosition[i].y >= iSectionList_Y[2])
                            {
                                dicNanoleafCanvasExternalMapping13Zone.Add(sKeyName, 5);
                                dicNanoleafCanvasExternalMapping16Zone.Add(sKeyName, 7);
                            }
                            else if (tempPosition[i].y >= iSectionList_Y[1])
                            {
                                dicNanoleafCanvasExternalMapping13Zone.Add(sKeyName, 7);
                                dicNanoleafCanvasExternalMapping16Zone.Add(sKeyName, 11);
                            }
                            else
                            {
                                dicNanoleafCanvasExternalMapping13Zone.Add(sKeyName, 11);
                                dicNanoleafCanvasExternalMapping16Zone.Add(sKeyName, 15);
                            }
                        }
                        else if(tempPosition[i].x >= iSectionList_X[2])
                        {
                            if (tempPosition[i].y >= iSectionList_Y[3])
                            {
                                dicNanoleafCanvasExternalMapping13Zone.Add(sKeyName, 2);
                                dicNanoleafCanvasExternalMapping16Zone.Add(sKeyName, 2);
                            }
                            else if (tempPosition[i].y >= iSectionList_Y[2])
                            {
                                // Cells in the two middle columns and two middle rows all get 12
                                // in the 13-zone map, while the 16-zone map keeps them apart (5,
                                // 6, 9, 10).
                                dicNanoleafCanvasExternalMapping13Zone.Add(sKeyName, 12);
                                dicNanoleafCanvasExternalMapping16Zone.Add(sKeyName, 6);
                            }
                            else if (tempPosition[i].y >= iSectionList_Y[1])
                            {
                                dicNanoleafCanvasExternalMapping13Zone.Add(sKeyName, 12);
                                dicNanoleafCanvasExternalMapping16Zone.Add(sKeyName, 10);
                            }
                            else
                            {
                                dicNanoleafCanvasExternalMapping13Zone.Add(sKeyName, 10);
                                dicNanoleafCanvasExternalMapping16Zone.Add(sKeyName, 14);
                            }
                        }
                        else if(tempPosition[i].x >= iSectionList_X[1])
                        {
                            if (tempPosition[i].y >= iSectionList_Y[3])
                            {
                                dicNanoleafCanvasExternalMapping13Zone.Add(sKeyName, 1);
                                dicNanoleafCanvasExternalMapping16Zone.Add(sKeyName, 1);
                            }
                            else if (tempPosition[i].y >= iSectionList_Y[2])
                            {
                                dicNanoleafCanvasExternalMapping13Zone.Add(sKeyName, 12);
                                dicNanoleafCanvasExternalMapping16Zone.Add(sKeyName, 5);
                            }
                            else if (tempPosition[i].y >= iSectionList_Y[1])
                            {
                                dicNanoleafCanvasExternalMapping13Zone.Add(sKeyName, 12);
                                dicNanoleafCanvasExternalMapping16Zone.Add(sKeyName, 9);
                            }
                            else
                            {
                                dicNanoleafCanvasExternalMapping13Zone.Add(sKeyName, 9);
                                dicNanoleafCanvasExternalMapping16Zone.Add(sKeyName, 13);
                            }
                        }
                        else
                        {
                            // The leftmost column, x below edge 1, runs 0, 4, 6, 8 from top to
                            // bottom in the 13-zone map and 0, 4, 8, 12 in the 16-zone map.
                            if (tempPosition[i].y >= iSectionList_Y[3])
                            {
                                dicNanoleafCanvasExternalMapping13Zone.Add(sKeyName, 0);
                                dicNanoleafCanvasExternalMapping16Zone.Add(sKeyName, 0);
                            }
                            else if (tempPosition[i].y >= iSectionList_Y[2])
                            {
                                dicNanoleafCanvasExternalMapping13Zone.Add(sKeyName, 4);
                                dicNanoleafCanvasExternalMapping16Zone.Add(sKeyName, 4);
                            }
                            else if (tempPosition[i].y >= iSectionList_Y[1])
                            {
                                dicNanoleafCanvasExternalMapping13Zone.Add(sKeyName, 6);
                                dicNanoleafCanvasExternalMapping16Zone.Add(sKeyName, 8);
                            }
                            else
                            {
                                dicNanoleafCanvasExternalMapping13Zone.Add(sKeyName, 8);
                                dicNanoleafCanvasExternalMapping16Zone.Add(sKeyName, 12);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works exactly like AnalysisCanvasZone, with the same bounding box, band edges and zone
        /// numbers, but writes to the panel zone maps. A change to the grid or the zone numbering
        /// has to be made in both methods for the two map sets to stay in step.
        /// </summary>
        private void AnalysisPanelZone(List<NanoleafPosition> tempPosition)
        {
            int iSectionValueMin_X = tempPosition.Count > 0 ? tempPosition[0].x : 0;
            int iSectionValueMax_X = tempPosition.Count > 0 ? tempPosition[0].x : 0;
            int iSectionValueMin_Y = tempPosition.Count > 0 ? tempPosition[0].y : 0;
            int iSectionValueMax_Y = tempPosition.Count > 0 ? tempPosition[0].y : 0;

            for (int i = 0; i < tempPosition.Count; i++)
            {
                if (iSectionValueMin_X > tempPosition[i].x)
                {
                    iSectionValueMin_X = tempPosition[i].x;
                }
                else if (iSectionValueMax_X < tempPosition[i].x)
                {
                    iSectionValueMax_X = tempPosition[i].x;
                }

                if (iSectionValueMin_Y > tempPosition[i].y)
                {
                    iSectionValueMin_Y = tempPosition[i].y;
                }
                else if (iSectionValueMax_Y < tempPosition[i].y)
                {
                    iSectionValueMax_Y = tempPosition[i].y;
                }
            }

            List<int> iSectionList_X = new List<int>();
            List<int> iSectionList_Y = new List<int>();

            // Band width is a quarter of each range. With y from 100 to 500 the edges are 100,
            // 200, 300, 400, 500, so a panel at y 420 falls in the top row.
            double dbSectionValue_X = (iSectionValueMax_X - iSectionValueMin_X) / 4.0;
            double dbSectionValue_Y = (iSectionValueMax_Y - iSectionValueMin_Y) / 4.0;

            for (int i = 0; i < 5; i++)
            {
                iSectionList_X.Add(Convert.ToInt32(iSectionValueMin_X + (dbSectionValue_X * i)));
                iSectionList_Y.Add(Convert.ToInt32(iSectionValueMin_Y + (dbSectionValue_Y * i)));
            }

            if (iSectionList_X.Count == 5 && iSectionList_Y.Count == 5)
            {
                for (int i = 0; i < tempPosition.Count; i++)
                {
                    string sKeyName = tempPosition[i].id + "_" + tempPosition[i].panelId.ToString();
                    // The existence check runs only on the 13-zone map, and both panel maps
                    // receive the key together.
                    if (dicNanoleafPanelExternalMapping13Zone.ContainsKey(sKeyName) == false)
                    {
                        if (tempPosition[i].x >= iSectionList_X[3])
                        {
                            if (tempPosition[i].y >= iSectionList_Y[3])
                            {
                                dicNanoleafPanelExternalMapping13Zone.Add(sKeyName, 3);
                                dicNanoleafPanelExternalMapping16Zone.Add(sKeyName, 3);
                            }
                            else if (tempPosition[i].y >= iSectionList_Y[2])
                            {
                                dicNanoleafPanelExternalMapping13Zone.Add(sKeyName, 5);
                                dicNanoleafPanelExternalMapping16Zone.Add(sKeyName, 7);
                            }
                            else if (tempPosition[i].y >= iSectionList_Y[1])
                            {
                                dicNanoleafPanelExternalMapping13Zone.Add(sKeyName, 7);
                                dicNanoleafPanelExternalMapping16Zone.Add(sKeyName, 11);
                            }
                            else
                            {
                                dicNanoleafPanelExternalMapping13Zone.Add(sKeyName, 11);
                                dicNanoleafPanelExternalMapping16Zone.Add(sKeyName, 15);
                            }
                        }
                        else if (tempPosition[i].x >= iSectionList_X[2])
                        {
                            if (tempPosition[i].y >= iSectionList_Y[3])
                            {
                                dicNanoleafPanelExternalMapping13Zone.Add(sKeyName, 2);
                                dicNanoleafPanelExternalMapping16Zone.Add(sKeyName, 2);
                            }
                            else if (tempPosition[i].y >= iSectionList_Y[2])
                            {
                                dicNanoleafPanelExternalMapping13Zone.Add(sKeyName, 12);
                                dicNanoleafPanelExternalMapping16Zone.Add(sKeyName, 6);
                            }
                            else if (tempPosition[i].y >= iSectionList_Y[1])
                            {
                                dicNanoleafPanelExternalMapping13Zone.Add(sKeyName, 12);
                                dicNanoleafPanelExternalMapping16Zone.Add(sKeyName, 10);
                            }
                            else
                            {
                                dicNanoleafPanelExternalMapping13Zone.Add(sKeyName, 10);
                                dicNanoleafPanelExternalMapping16Zone.Add(sKeyName, 14);
                            }
                        }
                        else if (tempPosition[i].x >= iSectionList_X[1])
                        {
                            if (tempPosition[i].y >= iSectionList_Y[3])
                            {
                                dicNanoleafPanelExternalMapping13Zone.Add(sKeyName, 1);
                                dicNanoleafPanelExternalMapping16Zone.Add(sKeyName, 1);
                            }
                            else if (tempPosition[i].y >= iSectionList_Y[2])
                            {
                                dicNanoleafPanelExternalMapping13Zone.Add(sKeyName, 12);
                                dicNanoleafPanelExternalMapping16Zone.Add(sKeyName, 5);
                            }
                            else if (tempPosition[i].y >= iSectionList_Y[1])
                            {
                                dicNanoleafPanelExternalMapping13Zone.Add(sKeyName, 12);
                                dicNanoleafPanelExternalMapping16Zone.Add(sKeyName, 9);
                            }
                            else
                            {
                                dicNanoleafPanelExternalMapping13Zone.Add(sKeyName, 9);
                                dicNanoleafPanelExternalMapping16Zone.Add(sKeyName, 13);
                            }
                        }
                        else
                        {
                            if (tempPosition[i].y >= iSectionList_Y[3])
                            {
                                dicNanoleafPanelExternalMapping13Zone.Add(sKeyName, 0);
                                dicNanoleafPanelExternalMapping16Zone.Add(sKeyName, 0);
                            }
                            else if (tempPosition[i].y >= iSectionList_Y[2])
                            {
                                dicNanoleafPanelExternalMapping13Zone.Add(sKeyName, 4);
                                dicNanoleafPanelExternalMapping16Zone.Add(sKeyName, 4);
                            }
                            else if (tempPosition[i].y >= iSectionList_Y[1])
                            {
                                dicNanoleafPanelExternalMapping13Zone.Add(sKeyName, 6);
                                dicNanoleafPanelExternalMapping16Zone.Add(sKeyName, 8);
                            }
                            else
                            {
                                dicNanoleafPanelExternalMapping13Zone.Add(sKeyName, 8);
                                dicNanoleafPanelExternalMapping16Zone.Add(sKeyName, 12);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a background task that opens the device's event stream and watches it for
        /// single-tap events, storing the tapped panel's grid indexes in pTouchTap. Nothing happens
        /// unless the id is known in both dictionaries.
        /// </summary>
        private void RegisteringHTTPEvent(string _sSelectId)
        {
            if (dicNanoleafInfos.ContainsKey(_sSelectId) == false || dicNanoleafObjs.ContainsKey(_sSelectId) == false)
            {
                return;
            }

            // The old stream ends at its next line: it is no longer the object's loop. The cancel
            // flag is cleared for the new one.
            if(dicNanoleafObjs[_sSelectId].RegisteringHTTPEventLoop != null)
            {
                dicNanoleafObjs[_sSelectId].isCancelRegisteringHTTPEventLoop = true;
                dicNanoleafObjs[_sSelectId].RegisteringHTTPEventLoop = null;
                dicNanoleafObjs[_sSelectId].isCancelRegisteringHTTPEventLoop = false;
            }

            // The id is passed as the task state rather than captured, and the returned Task is
            // stored so the stream loop can compare its own id against it.
            dicNanoleafObjs[_sSelectId].RegisteringHTTPEventLoop = Task.Factory.StartNew((_id) =>
            {
                string sId = (string)_id;
                // Address, port and token come from the device's info entry. The id=4 query
                // parameter matches the "id: 4" lines looked for below.
                string url = string.Format("http://{0}:{1}/api/v1/{2}/events?id=4", dicNanoleafInfos[sId].ipaddress_v4, dicNanoleafInfos[sId].port, dicNanoleafInfos[sId].user_token);

                try
                {
                    WebRequest request = WebRequest.Create(url);
                    request.Method = "GET";

                    WebResponse response = request.GetResponse();

                    Stream dataStream = response.GetResponseStream();
                    StreamReader reader = new StreamReader(dataStream);

                    string strLine = "";

                    // ReadLine blocks until the device sends a line, so the stop conditions below
                    // are only checked when a line arrives. The loop ends when the stream closes
                    // and ReadLine returns null.
                    while ((strLine = reader.ReadLine()) != null)
                    {
                        // The loop stops when the device has been removed, when the cancel flag is
                        // set, or when a newer task has replaced this one as the device's stream
                        // loop.
                        Task loop = dicNanoleafObjs.ContainsKey(sId) ? dicNanoleafObjs[sId].RegisteringHTTPEventLoop : null;
                        if (dicNanoleafObjs.ContainsKey(sId) == false || dicNanoleafObjs[sId].isCancelRegisteringHTTPEventLoop == true || (loop != null && loop.Id != Task.CurrentId))
                        {
                            break;
                        }

                        // Events come as an "id: 4" line followed by a "data: " line. The data
                        // line is read straight away, so a data line without a matching id line
                        // before it is skipped.
                        if (strLine.Contains("id: 4") == true)
                        {
                            strLine = reader.ReadLine();
                            if (strLine != null && strLine.Contains("data: ") == true)
                            {
                                // Removing "data:" and trimming leaves only the JSON text.
                                strLine = strLine.Replace("data:", "").Trim();
                                try
                                {
                                    // A malformed payload or missing fields throw here and are
                                    // swallowed by the empty catch, so one bad event does not end
                                    // the stream.
                                    NanoleafEventInfo nanoleafEventInfo = JavaScriptDeserialize<NanoleafEventInfo>(strLine);
                                    for (int i = 0; i < nanoleafEventInfo.events.Count; i++)
                                    {
                                        //Event Gesture 0 -> SingleTap
                                        if (nanoleafEventInfo.events[i].gesture == 0)
                                        {
                                            // Gesture 0 is matched against every panel in the
                                            // stored layout. If several positions share the panel
                                            // id, the last one wins.
                                            for (int j = 0; j < dicNanoleafObjs[sId].configs.panelLayout.layout.positionData.Count; j++)
                                            {
                                                if (dicNanoleafObjs[sId].configs.panelLayout.layout.positionData[j].panelId == nanoleafEventInfo.events[i].panelId)
                                                {
                                                    // pTouchTap is one shared field for all devices, so
                                                    // a tap on any device replaces it.
                                                    pTouchTap = new System.Windows.Point(dicNanoleafObjs[sId].configs.panelLayout.layout.positionData[j].x_index, dicNanoleafObjs[sId].configs.panelLayout.layout.positionData[j].y_index);
                                                }
                                            }
                                        }
                                    }
                                }
                                catch(Exception)
                                {
                                }
                            }
                        }
                    }

                    // Cleanup the streams and the response.
                    reader.Close();
                    dataStream.Close();
                    response.Close();
                    strLine = "";
                }
                catch (WebException)
                {
                }
            }, (_sSelectId));
        }

        /// <summary>
        /// Asks the device to enter external-control display mode and, on success, prepares the UDP
        /// socket and endpoint used by setExternalControlLoop. Returns true only when the socket
        /// has been set up. An empty id, an unknown id, null configs, an ext_api_version other than
        /// "v1" or "v2", or an unexpected reply all return false.
        /// </summary>
        private bool setExternalControl(string _sSelectId)
        {
            if (_sSelectId != "" && dicNanoleafInfos.ContainsKey(_sSelectId) && dicNanoleafObjs.ContainsKey(_sSelectId) && dicNanoleafObjs[_sSelectId].configs != null)
            {
                // For "v2" the request names the stream version, and the stream target is the
                // device's own address on a fixed port rather than one taken from the reply.
                if (dicNanoleafInfos[_sSelectId].ext_api_version == "v2")
                {
                    string sResult = WebRequestPut(string.Format("http://{0}:{1}/api/v1/{2}/effects", dicNanoleafInfos[_sSelectId].ipaddress_v4, dicNanoleafInfos[_sSelectId].port, dicNanoleafInfos[_sSelectId].user_token), "{\"write\":{\"command\":\"display\",\"animType\":\"extControl\",\"extControlVersion\":\"v2\"}}");
                    // An empty reply from WebRequestPut counts as success here; any other text
                    // falls through to return false.
                    if (sResult == "")
                    {
                        dicNanoleafInfos[_sSelectId].ext_ipaddress_v4 = dicNanoleafInfos[_sSelectId].ipaddress_v4;
                        dicNanoleafInfos[_sSelectId].ext_port = "60222";

                        dicNanoleafObjs[_sSelectId]._socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                        dicNanoleafObjs[_sSelectId]._serverAddr = IPAddress.Parse(dicNanoleafInfos[_sSelectId].ext_ipaddress_v4);
                        dicNanoleafObjs[_sSelectId]._endPoint = new IPEndPoint(dicNanoleafObjs[_sSelectId]._serverAddr, Convert.ToInt32(dicNanoleafInfos[_sSelectId].ext_port));
                        return true;
                    }
                }
                else if (dicNanoleafInfos[_sSelectId].ext_api_version == "v1")
                {
                    // For "v1" the reply carries the address and port to stream to, so success is
                    // judged by the presence of streamControlIpAddr in the reply.
                    string sResult = WebRequestPut(string.Format("http://{0}:{1}/api/v1/{2}/effects", dicNanoleafInfos[_sSelectId].ipaddress_v4, dicNanoleafInfos[_sSelectId].port, dicNanoleafInfos[_sSelectId].user_token), "{\"write\":{\"command\":\"display\",\"animType\":\"extControl\"}}");
                    if (sResult.Contains("streamControlIpAddr") == true)
                    {
                        try
                        {
                            // A failure in deserializing, in parsing the address or port, or in
                            // creating the socket returns false, though any ext_ipaddress_v4 and
                            // ext_port already written stay in place.
                            NanoleafExtControl nanoleafExtControl = JavaScriptDeserialize<NanoleafExtControl>(sResult);
                            dicNanoleafInfos[_sSelectId].ext_ipaddress_v4 = nanoleafExtControl.streamControlIpAddr;
                            dicNanoleafInfos[_sSelectId].ext_port = nanoleafExtControl.streamControlPort;

                            dicNanoleafObjs[_sSelectId]._socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                            dicNanoleafObjs[_sSelectId]._serverAddr = IPAddress.Parse(dicNanoleafInfos[_sSelectId].ext_ipaddress_v4);
                            dicNanoleafObjs[_sSelectId]._endPoint = new IPEndPoint(dicNanoleafObjs[_sSelectId]._serverAddr, Convert.ToInt32(dicNanoleafInfos[_sSelectId].ext_port));
                        }
                        catch
                        {
                            return false;
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Starts the task that sends queued frames to one device over UDP, then waits iInterval x
        /// 100 ms and repeats until the device's cancel flag is set. setExternalControl must have
        /// created _socket and _endPoint first; otherwise each send throws and is logged.
        /// </summary>
        private void setExternalControlLoop(string _sSelectId)
        {
            if (dicNanoleafObjs.ContainsKey(_sSelectId) == false)
            {
                return;
            }

            dicNanoleafObjs[_sSelectId].ExternalControlLoop = Task.Factory.StartNew((_id) =>
            {
                string sSelectId = (string)_id;
                // The object is fetched once, so frame sending uses this instance even if the
                // dictionary entry is later replaced, while the cancel flag is always read from
                // the current entry.
                NanoleafObj nanoleafObj = dicNanoleafObjs[sSelectId];

                // Holding ControlLoopLocker for the task's whole life means a second loop started
                // for the same object waits until the first has ended.
                lock (nanoleafObj.ControlLoopLocker)
                {

                    try
                    {
                        do
                        {
                            // TablesLocker is held only while frames are sent and the lists
                            // cleared. The wait below runs outside it, so other code can queue
                            // frames between rounds.
                            lock (nanoleafObj.TablesLocker)
                            {
                                try
                                {
                                    // A full sequence in CurrentTables takes priority. Each frame
                                    // is followed by a 100 ms pause, so three frames take about
                                    // 300 ms before the wait.
                                    if (nanoleafObj.CurrentTables.Count > 0)
                                    {
                                        for (int i = 0; i < nanoleafObj.CurrentTables.Count; i++)
                                        {
                                            nanoleafObj._socket.SendTo(nanoleafObj.CurrentTables[i], nanoleafObj._endPoint);
                                            // Clearing bAnimation or setting the cancel flag
                                            // breaks off the sequence after the frame just sent.
                                            if (bAnimation == false || dicNanoleafObjs[sSelectId].isCancelExternalControlLoop == true)
                                            {
                                                break;
                                            }
                                            Thread.Sleep(100);
                                        }
                                        // With bLoop false the sequence plays once and then is
                                        // dropped, and iInterval goes back to 1. With bLoop true
                                        // it is sent again on the next round.
                                        if (bLoop == false)
                                        {
                                            nanoleafObj.CurrentTables.Clear();
                                            iInterval = 1;
                                        }

                                        // A single frame queued while a sequence was playing is
                                        // discarded rather than sent afterwards.
                                        nanoleafObj.CurrentTablesEx.Clear();
                                    }
                                    else if (nanoleafObj.CurrentTablesEx.Count > 0)
                                    {
                                        // With no sequence queued, only the first single frame is
                                        // sent and any others queued with it are dropped.
                                        nanoleafObj._socket.SendTo(nanoleafObj.CurrentTablesEx[0], nanoleafObj._endPoint);
                                        nanoleafObj.CurrentTablesEx.Clear();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.LibLogWriter(string.Format("ExternalControl - Id : [{0}], Error : [{1}]", nanoleafObj.id, ex.Message), true);
                                }
                            }
                            // The wait runs iInterval steps of 100 ms: an iInterval of 5 gives
                            // about 500 ms between rounds, and 0 or 1 gives one step.
                            int iSleepCount = 0;
                            do
                            {
                                // When animation is stopped or the loop is cancelled, the sequence
                                // is cleared and the wait cut short, so a stop request takes
                                // effect within about 100 ms.
                                if (bAnimation == false || dicNanoleafObjs[sSelectId].isCancelExternalControlLoop == true)
                                {
                                    nanoleafObj.CurrentTables.Clear();
                                    iInterval = 1;
                                    Thread.Sleep(100);
                                    break;
                                }

                                Thread.Sleep(100);
                                iSleepCount++;
                            } while (iSleepCount < iInterval);
                            
                        } while (dicNanoleafObjs[sSelectId].isCancelExternalControlLoop == false);
                        // Resetting the cancel flag after the loop ends lets a later loop for the
                        // same device start without stopping at once.
                        dicNanoleafObjs[_sSelectId].isCancelExternalControlLoop = false;
                    }
                    catch(Exception ex)
                    {
                        Log.LibLogWriter(string.Format("ExternalControl - Id : [{0}], Error : [{1}]", nanoleafObj.id, ex.Message), true);
                    }
                }
            }, _sSelectId);
        }

        /// <summary>
        /// Builds one frame per device from the colours in PositionCanvasArray and adds it to that
        /// device's TempCurrentTables. Devices whose ext_api_version is neither "v1" nor "v2" get
        /// nothing. The frame layout depends on the version.
        /// </summary>
        private void ApplyRGBColorArray()
        {
            for (int i = 0; i < dicNanoleafObjs.Count; i++)
            {
                if (dicNanoleafObjs.ElementAt(i).Value.ext_api_version == "v2")
                {
                    var nanoleafConfig = dicNanoleafObjs.ElementAt(i).Value.configs;
                    // A "v2" frame has a two-byte panel count followed by eight bytes per panel: 3
                    // panels give 3 x 8 + 2 = 26 bytes.
                    byte[] table = new byte[nanoleafConfig.panelLayout.layout.positionData.Count * 8 + 2];
                    // The count is split high byte first: 3 panels give 0 and 3, and 300 give 1
                    // and 44. Convert.ToByte throws OverflowException at 65,536 panels or more.
                    table[0] = Convert.ToByte(nanoleafConfig.panelLayout.layout.positionData.Count / 256);
                    table[1] = Convert.ToByte(nanoleafConfig.panelLayout.layout.positionData.Count % 256);

                    for (int j = 0; j < nanoleafConfig.panelLayout.layout.positionData.Count; j++)
                    {
                        int panelId = nanoleafConfig.panelLayout.layout.positionData[j].panelId;
                        int x_index = nanoleafConfig.panelLayout.layout.positionData[j].x_index;
                        int y_index = nanoleafConfig.panelLayout.layout.positionData[j].y_index;
                        // A panel whose grid indexes fall outside the canvas array keeps all eight
                        // of its bytes at zero, because a new byte array starts zeroed.
                        if (iPositionCanvasArry_X > x_index && iPositionCanvasArry_Y > y_index)
                        {
                            table[j * 8 + 2] = Convert.ToByte(panelId / 256);
                            table[j * 8 + 3] = Convert.ToByte(panelId % 256);
                            table[j * 8 + 4] = PositionCanvasArray[y_index][x_index].R;
                            table[j * 8 + 5] = PositionCanvasArray[y_index][x_index].G;
                            table[j * 8 + 6] = PositionCanvasArray[y_index][x_index].B;
                            // After the two panel id bytes and the three colour bytes, each entry
                            // ends with the fixed bytes 0, 0 and 1.
                            table[j * 8 + 7] = 0;
                            table[j * 8 + 8] = 0;
                            table[j * 8 + 9] = 1;
                        }
                    }
                    dicNanoleafObjs.ElementAt(i).Value.TempCurrentTables.Add(table);
                }
                else if (dicNanoleafObjs.ElementAt(i).Value.ext_api_version == "v1")
                {
                    var nanoleafConfig = dicNanoleafObjs.ElementAt(i).Value.configs;
                    // A "v1" frame has a one-byte panel count followed by seven bytes per panel: 3
                    // panels give 3 x 7 + 1 = 22 bytes.
                    byte[] table = new byte[nanoleafConfig.panelLayout.layout.positionData.Count * 7 + 1];
                    // Convert.ToByte throws OverflowException if there are more than 255 panels,
                    // and the same applies below to any panel id above 255.
                    table[0] = Convert.ToByte(nanoleafConfig.panelLayout.layout.positionData.Count);

                    for (int j = 0; j < nanoleafConfig.panelLayout.layout.positionData.Count; j++)
                    {
                        int panelId = nanoleafConfig.panelLayout.layout.positionData[j].panelId;
                        int x_index = nanoleafConfig.panelLayout.layout.positionData[j].x_index;
                        int y_index = nanoleafConfig.panelLayout.layout.positionData[j].y_index;
                        if (iPositionCanvasArry_X > x_index && iPositionCanvasArry_Y > y_index)
                        {
                            // Each "v1" entry is the panel id, a 1, the three colour bytes, then 0
                            // and 1.
                            table[j * 7 + 1] = Convert.ToByte(panelId);
                            table[j * 7 + 2] = 1;
                            table[j * 7 + 3] = PositionCanvasArray[y_index][x_index].R;
                            table[j * 7 + 4] = PositionCanvasArray[y_index][x_index].G;
                            table[j * 7 + 5] = PositionCanvasArray[y_index][x_index].B;
                            table[j * 7 + 6] = 0;
                            table[j * 7 + 7] = 1;
                        }
                    }
                    dicNanoleafObjs.ElementAt(i).Value.TempCurrentTables.Add(table);
                }
            }
        }

        /// <summary>
        /// Builds the same frames as ApplyRGBColorArray from PositionCanvasArray but queues them in
        /// CurrentTablesEx. The send loop sends one such frame once, and only while no sequence is
        /// in CurrentTables.
        /// </summary>
        private void ApplyRGBColorArrayEx()
        {
            for (int i = 0; i < dicNanoleafObjs.Count; i++)
            {
                if (dicNanoleafObjs.ElementAt(i).Value.ext_api_version == "v2")
                {
                    var nanoleafConfig = dicNanoleafObjs.ElementAt(i).Value.configs;
                    byte[] table = new byte[nanoleafConfig.panelLayout.layout.positionData.Count * 8 + 2];
                    table[0] = Convert.ToByte(nanoleafConfig.panelLayout.layout.positionData.Count / 256);
                    table[1] = Convert.ToByte(nanoleafConfig.panelLayout.layout.positionData.Count % 256);

                    for (int j = 0; j < nanoleafConfig.panelLayout.layout.positionData.Count; j++)
                    {
                        int panelId = nanoleafConfig.panelLayout.layout.positionData[j].panelId;
                        int x_index = nanoleafConfig.panelLayout.layout.positionData[j].x_index;
                        int y_index = nanoleafConfig.panelLayout.layout.positionData[j].y_index;
                        if (iPositionCanvasArry_X > x_index && iPositionCanvasArry_Y > y_index)
                        {
                            table[j * 8 + 2] = Convert.ToByte(panelId / 256);
                            table[j * 8 + 3] = Convert.ToByte(panelId % 256);
                            table[j * 8 + 4] = PositionCanvasArray[y_index][x_index].R;
                            table[j * 8 + 5] = PositionCanvasArray[y_index][x_index].G;
                            table[j * 8 + 6] = PositionCanvasArray[y_index][x_index].B;
                            table[j * 8 + 7] = 0;
                            table[j * 8 + 8] = 0;
                            table[j * 8 + 9] = 1;
                        }
                    }
                    // The frame is added without taking TablesLocker.
                    dicNanoleafObjs.ElementAt(i).Value.CurrentTablesEx.Add(table);
                }
                else if (dicNanoleafObjs.ElementAt(i).Value.ext_api_version == "v1")
                {
                    var nanoleafConfig = dicNanoleafObjs.ElementAt(i).Value.configs;
                    byte[] table = new byte[nanoleafConfig.panelLayout.layout.positionData.Count * 7 + 1];
                    table[0] = Convert.ToByte(nanoleafConfig.panelLayout.layout.positionData.Count);

                    for (int j = 0; j < nanoleafConfig.panelLayout.layout.positionData.Count; j++)
                    {
                        int panelId = nanoleafConfig.panelLayout.layout.positionData[j].panelId;
                        int x_index = nanoleafConfig.panelLayout.layout.positionData[j].x_index;
                        int y_index = nanoleafConfig.panelLayout.layout.positionData[j].y_index;
                        if (iPositionCanvasArry_X > x_index && iPositionCanvasArry_Y > y_index)
                        {
                            table[j * 7 + 1] = Convert.ToByte(panelId);
                            table[j * 7 + 2] = 1;
                            table[j * 7 + 3] = PositionCanvasArray[y_index][x_index].R;
                            table[j * 7 + 4] = PositionCanvasArray[y_index][x_index].G;
                            table[j * 7 + 5] = PositionCanvasArray[y_index][x_index].B;
                            table[j * 7 + 6] = 0;
                            table[j * 7 + 7] = 1;
                        }
                    }
                    dicNanoleafObjs.ElementAt(i).Value.CurrentTablesEx.Add(table);
                }
            }
        }

        /// <summary>
        /// Stores the value in iBrightnessPercent and sends it in a state PUT. With no id, the PUT
        /// goes to every device that has an entry in both dictionaries; with an id, only to that
        /// device, and an unknown id sends nothing.
        /// </summary>
        public void SetBrightness(int _iBrightnessPercent, string _sSelectId = "")
        {
            iBrightnessPercent = _iBrightnessPercent;
            if (_sSelectId == "")
            {
                for (int i = 0; i < dicNanoleafObjs.Count; i++)
                {
                    if (dicNanoleafInfos.ContainsKey(dicNanoleafObjs.ElementAt(i).Key) == true)
                    {
                        var sKeyName = dicNanoleafObjs.ElementAt(i).Key;
                        // The percentage is written into the JSON as it stands, with no range
                        // check: 50 gives {"brightness":{"value":50}}.
                        WebRequestPut(string.Format("http://{0}:{1}/api/v1/{2}/state", dicNanoleafInfos[sKeyName].ipaddress_v4, dicNanoleafInfos[sKeyName].port, dicNanoleafInfos[sKeyName].user_token), "{\"brightness\":{\"value\":" + iBrightnessPercent + "}}");
                    }
                }
            }
            else
            {
                if (dicNanoleafObjs.ContainsKey(_sSelectId) == true && dicNanoleafInfos.ContainsKey(_sSelectId) == true)
                {
                    WebRequestPut(string.Format("http://{0}:{1}/api/v1/{2}/state", dicNanoleafInfos[_sSelectId].ipaddress_v4, dicNanoleafInfos[_sSelectId].port, dicNanoleafInfos[_sSelectId].user_token), "{\"brightness\":{\"value\":" + iBrightnessPercent + "}}");
                }
            }
        }

        /// <summary>
        /// Records the device's rotation in its info entry and calls UpdateAllLights for that
        /// device. An empty or unknown id changes nothing.
        /// </summary>
        public void SetDegrees(string _sSelectId, int _iDegrees)
        {
            if (_sSelectId != "" && dicNanoleafInfos.ContainsKey(_sSelectId) == true)
            {
                dicNanoleafInfos[_sSelectId].degrees = _iDegrees;
                UpdateAllLights(_sSelectId);
            }
        }

        /// <summary>
        /// Stops every playing animation and empties all frame queues, then re-enables animation
        /// with looping off and the interval at 1.
        /// </summary>
        public void SetClear()
        {
            // Clearing bAnimation first makes each running send loop break off its sequence and
            // cut its wait short.
            bAnimation = false;
            // The empty lock waits for any current holder of animationcreatelocker to release it
            // before the queues are cleared.
            lock(animationcreatelocker)
            {
            }
            // Each device's queues are cleared under its TablesLocker, so a send round in progress
            // finishes before its lists are emptied.
            lock (animationlocker)
            {
                for (int i = 0; i < dicNanoleafObjs.Count; i++)
                {
                    var nanoleafObj = dicNanoleafObjs.ElementAt(i);
                    lock (nanoleafObj.Value.TablesLocker)
                    {
                        try
                        {
                            dicNanoleafObjs.ElementAt(i).Value.CurrentTables.Clear();
                            dicNanoleafObjs.ElementAt(i).Value.CurrentTablesEx.Clear();
                        }
                        catch
                        {
                        }
                    }
                }
                // The flags are reset while animationlocker is still held, so bAnimation is true
                // again before anything else can take animationlocker.
                bLoop = false;
                bAnimation = true;
                iInterval = 1;
            }
        }
    }
}
