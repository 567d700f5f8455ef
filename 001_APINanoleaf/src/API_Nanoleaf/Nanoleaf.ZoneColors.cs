/*
 * Turns one incoming color array into per-controller frames and queues them. For every entry of
 * dicNanoleafObjs, each panel is taken in positionData order and gets an RGB triple, either from
 * its mapped zone in data or from the fallback triple at data[5..7]. Panel-to-zone mappings live
 * in four static dictionaries, split by 13 or 16 zones and by canvas or panel, each keyed by the
 * entry id plus the panel id. The entry's ext_api_version, "v1" or "v2", picks the frame layout,
 * and the finished byte array is appended to that entry's CurrentTablesEx.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Json;
using System.Runtime.Remoting.Messaging;
using System.Web;
using System.Web.Script.Serialization;
using Tmds.MDns;

namespace API_Nanoleaf
{
    public partial class Nanoleaf : WebClient //绿叶公司的风格
    {
        /// <summary>
        /// These defaults are static fields, so a value set through any Nanoleaf instance is the
        /// value every instance reads; brightness starts at 100.
        /// </summary>
        private static int iBrightnessPercent = 100;
        private static bool bAnimation = true; //全局使用default
        private static bool bLoop = false;
        private static int iInterval = 1;

        //留以备将来其他用途
        private static object animationcreatelocker = new object();
        private static object animationlocker = new object();
        private static object activelocker = new object();
        private static object discoverlocker = new object();   //初始化discover job

        private static int _lockFlag = 0;

        //根据次序先后 设计 dicNanoleafCanvasMapping，这样速度会快到数十倍 
        private static Dictionary<string, int> dicNanoleafCanvasExternalMapping13Zone = new Dictionary<string, int>(); //为了快速找到某一pannel，根据是八位长度，这里采用静态 总的就保存一份
        /// <summary>
        /// Each mapping dictionary takes a key made of the entry id, an underscore and the decimal
        /// panel id (id "A" with panel 7 gives "A_7"). It yields a zone index z, whose color is
        /// read from data[3z+9], data[3z+10] and data[3z+11]. The two canvas dictionaries feed only
        /// "v2" frames, while the two panel dictionaries feed both layouts.
        /// </summary>
        private static Dictionary<string, int> dicNanoleafPanelExternalMapping13Zone = new Dictionary<string, int>();
        private static Dictionary<string, int> dicNanoleafCanvasExternalMapping16Zone = new Dictionary<string, int>(); //为了快速找到某一pannel，根据是八位长度，这里采用静态 总的就保存一份
        private static Dictionary<string, int> dicNanoleafPanelExternalMapping16Zone = new Dictionary<string, int>();

        /// <summary>
        /// This is a DNS-SD service type string; it is static, like serviceBrowser, so one browser
        /// object is shared by all instances.
        /// </summary>
        private static string serviceType = "_nanoleafapi._tcp";
        private static ServiceBrowser serviceBrowser = new ServiceBrowser();

        #region v17
        /// <summary>
        /// Appends zero, one or two frames to each entry of dicNanoleafObjs. If the 13-zone canvas
        /// mapping is non-empty, every "v2" entry gets a frame built from it. Then, if the 13-zone
        /// panel mapping is non-empty, every "v1" and "v2" entry gets a frame built from that
        /// mapping, so a "v2" entry gets two frames in one call when both mappings are filled, the
        /// canvas frame first. With both mappings empty the call does nothing. data must hold the
        /// fallback color at indexes 5 to 7 and the zone colors from index 9 on.
        /// </summary>
        public void set13ZoneDynamicColors(byte[] data)
        {
            if (dicNanoleafCanvasExternalMapping13Zone.Count > 0)
            {
                #region canvas 13Zone
                for (int a = 0; a < dicNanoleafObjs.Count; a++)
                {
                    if (dicNanoleafObjs.ElementAt(a).Value.ext_api_version == "v2")
                    {
                        #region init
                        string ID = dicNanoleafObjs.ElementAt(a).Value.id;
                        NanoleafConfig NanoleafConfigs = dicNanoleafObjs.ElementAt(a).Value.configs;
                        // A v2 frame starts with a two-byte big-endian panel count, followed by
                        // eight bytes per panel: panel id high byte, panel id low byte, R, G, B,
                        // then the fixed bytes 0, 0, 1. For 3 panels the array is 3*8+2 = 26 bytes
                        // and begins 0, 3. Convert.ToByte throws OverflowException once the count
                        // reaches 65536.
                        byte[] NewData = new byte[(NanoleafConfigs.panelLayout.layout.positionData.Count * 8) + 2];
                        NewData[0] = Convert.ToByte(NanoleafConfigs.panelLayout.layout.positionData.Count / 256);
                        NewData[1] = Convert.ToByte(NanoleafConfigs.panelLayout.layout.positionData.Count % 256);
                        #endregion
                        for (int i = 0; i < NanoleafConfigs.panelLayout.layout.positionData.Count; i++)
                        {
                            // The lookup key is the id, "_" and the decimal panel id. A panel that
                            // is absent from the mapping is not skipped: it is painted with the
                            // fallback color, so every panel in positionData gets a record.
                            string keyPanel = ID + "_" + Convert.ToString(NanoleafConfigs.panelLayout.layout.positionData[i].panelId);
                            if (dicNanoleafCanvasExternalMapping13Zone.ContainsKey(keyPanel))
                            {
                                // The panel id is split into a high and a low byte, so id 300
                                // gives 1 and 44. An id of 65536 or more makes Convert.ToByte
                                // throw.
                                NewData[(i * 8) + 2] = Convert.ToByte(NanoleafConfigs.panelLayout.layout.positionData[i].panelId / 256);
                                NewData[(i * 8) + 3] = Convert.ToByte(NanoleafConfigs.panelLayout.layout.positionData[i].panelId % 256);
                                // Zone index z picks three consecutive bytes starting at 3z+9, so
                                // zone 0 reads data[9..11] and zone 4 reads data[21..23]. A zone
                                // index past the end of data throws IndexOutOfRangeException, and
                                // then this entry and every later entry get no frame from this
                                // call.
                                NewData[(i * 8) + 4] = data[(dicNanoleafCanvasExternalMapping13Zone[keyPanel] * 3) + 9];
                                NewData[(i * 8) + 5] = data[(dicNanoleafCanvasExternalMapping13Zone[keyPanel] * 3) + 10];
                                NewData[(i * 8) + 6] = data[(dicNanoleafCanvasExternalMapping13Zone[keyPanel] * 3) + 11];
                                NewData[(i * 8) + 7] = 0;
                                NewData[(i * 8) + 8] = 0;  //100ms交叉淡入 这里可以设置时长
                                NewData[(i * 8) + 9] = 1;
                            }
                            else
                            {
                                NewData[(i * 8) + 2] = Convert.ToByte(NanoleafConfigs.panelLayout.layout.positionData[i].panelId / 256);
                                NewData[(i * 8) + 3] = Convert.ToByte(NanoleafConfigs.panelLayout.layout.positionData[i].panelId % 256);
                                NewData[(i * 8) + 4] = data[5];
                                NewData[(i * 8) + 5] = data[6];
                                NewData[(i * 8) + 6] = data[7];
                                NewData[(i * 8) + 7] = 0;
                                NewData[(i * 8) + 8] = 0;  //100ms交叉淡入 这里可以设置时长
                                NewData[(i * 8) + 9] = 1;
                            }
                        }
                        // Nothing in this method removes frames, so the list grows by one frame
                        // for each qualifying entry on each call.
                        dicNanoleafObjs.ElementAt(a).Value.CurrentTablesEx.Add(NewData);
                    }
                }
                #endregion
            }
            // This panel-mapping pass runs after the canvas pass, whether or not the canvas pass
            // produced anything.
            if (dicNanoleafPanelExternalMapping13Zone.Count > 0)
            {
                #region device 13Zone
                for (int a = 0; a < dicNanoleafObjs.Count; a++)
                {
                    if (dicNanoleafObjs.ElementAt(a).Value.ext_api_version == "v1")
                    {
                        #region init
                        string ID = dicNanoleafObjs.ElementAt(a).Value.id;
                        NanoleafConfig NanoleafConfigs = dicNanoleafObjs.ElementAt(a).Value.configs;
                        // A v1 frame has a one-byte panel count, followed by seven bytes per
                        // panel: the panel id as one byte, 0, R, G, B, 0, 1. Three panels give
                        // 3*7+1 = 22 bytes. A count or panel id above 255 makes Convert.ToByte
                        // throw OverflowException, so this layout only fits ids 0 to 255.
                        byte[] NewData = new byte[(NanoleafConfigs.panelLayout.layout.positionData.Count * 7) + 1];
                        NewData[0] = Convert.ToByte(NanoleafConfigs.panelLayout.layout.positionData.Count);
                        #endregion
                        for (int i = 0; i < NanoleafConfigs.panelLayout.layout.positionData.Count; i++)
                        {
                            int panelId = NanoleafConfigs.panelLayout.layout.positionData[i].panelId;
                            string keyPanel = ID + "_" + Convert.ToString(NanoleafConfigs.panelLayout.layout.positionData[i].panelId);
                            if (dicNanoleafPanelExternalMapping13Zone.ContainsKey(keyPanel) == true)
                            {
                                NewData[(i * 7) + 1] = Convert.ToByte(panelId);
                                NewData[(i * 7) + 2] = 0;
                                // The color offsets match the v2 path: zone 12 reads data[45..47],
                                // so a 13-zone array indexed 0 to 12 needs at least 48 bytes.
                                NewData[(i * 7) + 3] = data[(dicNanoleafPanelExternalMapping13Zone[keyPanel] * 3) + 9];
                                NewData[(i * 7) + 4] = data[(dicNanoleafPanelExternalMapping13Zone[keyPanel] * 3) + 10];
                                NewData[(i * 7) + 5] = data[(dicNanoleafPanelExternalMapping13Zone[keyPanel] * 3) + 11];
                                NewData[(i * 7) + 6] = 0;
                                NewData[(i * 7) + 7] = 1;  //100ms交叉淡入 这里可以设置时长
                            }
                            else
                            {
                                NewData[(i * 7) + 1] = Convert.ToByte(panelId);
                                NewData[(i * 7) + 2] = 0;
                                NewData[(i * 7) + 3] = data[5];
                                NewData[(i * 7) + 4] = data[6];
                                NewData[(i * 7) + 5] = data[7];
                                NewData[(i * 7) + 6] = 0;
                                NewData[(i * 7) + 7] = 1;
                            }
                        }
                        dicNanoleafObjs.ElementAt(a).Value.CurrentTablesEx.Add(NewData);
                    }
                    else if (dicNanoleafObjs.ElementAt(a).Value.ext_api_version == "v2")   //实际是V3早期版本兼容
                    {
                        #region init
                        string ID = dicNanoleafObjs.ElementAt(a).Value.id;
                        NanoleafConfig NanoleafConfigs = dicNanoleafObjs.ElementAt(a).Value.configs;
                        // This frame uses the same 8-byte-per-panel layout as the canvas pass, but
                        // it takes its zone colors from the panel mapping instead of the canvas
                        // mapping.
                        byte[] NewData = new byte[(NanoleafConfigs.panelLayout.layout.positionData.Count * 8) + 2];
                        NewData[0] = Convert.ToByte(NanoleafConfigs.panelLayout.layout.positionData.Count / 256);
                        NewData[1] = Convert.ToByte(NanoleafConfigs.panelLayout.layout.positionData.Count % 256);
                        #endregion
                        for (int i = 0; i < NanoleafConfigs.panelLayout.layout.positionData.Count; i++)
                        {
                            string keyPanel = ID + "_" + Convert.ToString(NanoleafConfigs.panelLayout.layout.positionData[i].panelId);
                            if (dicNanoleafPanelExternalMapping13Zone.ContainsKey(keyPanel) == true)  //此时ID已经是ProductID
                            {
                                NewData[(i * 8) + 2] = Convert.ToByte(NanoleafConfigs.panelLayout.layout.positionData[i].panelId / 256);
                                NewData[(i * 8) + 3] = Convert.ToByte(NanoleafConfigs.panelLayout.layout.positionData[i].panelId % 256);
                                NewData[(i * 8) + 4] = data[(dicNanoleafPanelExternalMapping13Zone[keyPanel] * 3) + 9];
                                NewData[(i * 8) + 5] = data[(dicNanoleafPanelExternalMapping13Zone[keyPanel] * 3) + 10];
                                NewData[(i * 8) + 6] = data[(dicNanoleafPanelExternalMapping13Zone[keyPanel] * 3) + 11];
                                NewData[(i * 8) + 7] = 0;
                                NewData[(i * 8) + 8] = 0;
                                NewData[(i * 8) + 9] = 1;
                            }
                            else
                            {
                                NewData[(i * 8) + 2] = Convert.ToByte(NanoleafConfigs.panelLayout.layout.positionData[i].panelId / 256);
                                NewData[(i * 8) + 3] = Convert.ToByte(NanoleafConfigs.panelLayout.layout.positionData[i].panelId % 256);
                                NewData[(i * 8) + 4] = data[5];
                                NewData[(i * 8) + 5] = data[6];
                                NewData[(i * 8) + 6] = data[7];
                                NewData[(i * 8) + 7] = 0;
                                NewData[(i * 8) + 8] = 0;
                                NewData[(i * 8) + 9] = 1;
                            }
                        }
                        dicNanoleafObjs.ElementAt(a).Value.CurrentTablesEx.Add(NewData);
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Follows the same flow as set13ZoneDynamicColors but uses the two 16-zone dictionaries.
        /// The canvas mapping feeds "v2" entries, then the panel mapping feeds "v1" and "v2"
        /// entries, and each qualifying entry gets a frame appended to CurrentTablesEx. The color
        /// offsets are unchanged, so zone 15 reads data[54..56] and a 16-zone array indexed 0 to 15
        /// needs at least 57 bytes.
        /// </summary>
        public void set16ZoneDynamicColors(byte[] data)
        {
            if (dicNanoleafCanvasExternalMapping16Zone.Count > 0)
            {
                #region device 16Zone
                for (int a = 0; a < dicNanoleafObjs.Count; a++)
                {
                    if (dicNanoleafObjs.ElementAt(a).Value.ext_api_version == "v2")
                    {
                        #region init
                        string ID = dicNanoleafObjs.ElementAt(a).Value.id;
                        NanoleafConfig NanoleafConfigs = dicNanoleafObjs.ElementAt(a).Value.configs;
                        // For example, 2 panels give an 18-byte frame that starts 0, 2.
                        byte[] NewData = new byte[(NanoleafConfigs.panelLayout.layout.positionData.Count * 8) + 2];
                        NewData[0] = Convert.ToByte(NanoleafConfigs.panelLayout.layout.positionData.Count / 256);
                        NewData[1] = Convert.ToByte(NanoleafConfigs.panelLayout.layout.positionData.Count % 256);
                        #endregion
                        for (int i = 0; i < NanoleafConfigs.panelLayout.layout.positionData.Count; i++)
                        {
                            string keyPanel = ID + "_" + Convert.ToString(NanoleafConfigs.panelLayout.layout.positionData[i].panelId);
                            if (dicNanoleafCanvasExternalMapping16Zone.ContainsKey(keyPanel))
                            {
                                NewData[(i * 8) + 2] = Convert.ToByte(NanoleafConfigs.panelLayout.layout.positionData[i].panelId / 256);
                                NewData[(i * 8) + 3] = Convert.ToByte(NanoleafConfigs.panelLayout.layout.positionData[i].panelId % 256);
                                // Zone 5 reads data[24], data[25] and data[26].
                                NewData[(i * 8) + 4] = data[(dicNanoleafCanvasExternalMapping16Zone[keyPanel] * 3) + 9];
                                NewData[(i * 8) + 5] = data[(dicNanoleafCanvasExternalMapping16Zone[keyPanel] * 3) + 10];
                                NewData[(i * 8) + 6] = data[(dicNanoleafCanvasExternalMapping16Zone[keyPanel] * 3) + 11];
                                NewData[(i * 8) + 7] = 0;
                                NewData[(i * 8) + 8] = 0;  //100ms交叉淡入 这里可以设置时长
                                NewData[(i * 8) + 9] = 1;
                            }
                            else
                            {
                                NewData[(i * 8) + 2] = Convert.ToByte(NanoleafConfigs.panelLayout.layout.positionData[i].panelId / 256);
                                NewData[(i * 8) + 3] = Convert.ToByte(NanoleafConfigs.panelLayout.layout.positionData[i].panelId % 256);
                                // Unmapped panels share the fallback triple data[5..7], so if a
                                // mapping lists no panel of this entry, the whole entry is painted
                                // that one color.
                                NewData[(i * 8) + 4] = data[5];
                                NewData[(i * 8) + 5] = data[6];
                                NewData[(i * 8) + 6] = data[7];
                                NewData[(i * 8) + 7] = 0;
                                NewData[(i * 8) + 8] = 0;  //100ms交叉淡入 这里可以设置时长
                                NewData[(i * 8) + 9] = 1;
                            }
                        }
                        dicNanoleafObjs.ElementAt(a).Value.CurrentTablesEx.Add(NewData);
                    }
                }
                #endregion
            }
            if (dicNanoleafPanelExternalMapping16Zone.Count > 0)
            {
                #region device 16Zone
                for (int a = 0; a < dicNanoleafObjs.Count; a++)
                {
                    if (dicNanoleafObjs.ElementAt(a).Value.ext_api_version == "v1")
                    {
                        #region init
                        string ID = dicNanoleafObjs.ElementAt(a).Value.id;
                        NanoleafConfig NanoleafConfigs = dicNanoleafObjs.ElementAt(a).Value.configs;
                        // A one-byte count means 256 or more panels throw OverflowException here,
                        // before any record is built.
                        byte[] NewData = new byte[(NanoleafConfigs.panelLayout.layout.positionData.Count * 7) + 1];
                        NewData[0] = Convert.ToByte(NanoleafConfigs.panelLayout.layout.positionData.Count);
                        #endregion
                        for (int i = 0; i < NanoleafConfigs.panelLayout.layout.positionData.Count; i++)
                        {
                            int panelId = NanoleafConfigs.panelLayout.layout.positionData[i].panelId;
                            string keyPanel = ID + "_" + Convert.ToString(NanoleafConfigs.panelLayout.layout.positionData[i].panelId);
                            if (dicNanoleafPanelExternalMapping16Zone.ContainsKey(keyPanel) == true)
                            {
                                // The panel id is written as a single byte, so ids from 256 up
                                // throw; that ends the whole call and leaves later entries without
                                // a frame.
                                NewData[(i * 7) + 1] = Convert.ToByte(panelId);
                                NewData[(i * 7) + 2] = 0;
                                NewData[(i * 7) + 3] = data[(dicNanoleafPanelExternalMapping16Zone[keyPanel] * 3) + 9];
                                NewData[(i * 7) + 4] = data[(dicNanoleafPanelExternalMapping16Zone[keyPanel] * 3) + 10];
                                NewData[(i * 7) + 5] = data[(dicNanoleafPanelExternalMapping16Zone[keyPanel] * 3) + 11];
                                NewData[(i * 7) + 6] = 0;
                                NewData[(i * 7) + 7] = 1;  //100ms交叉淡入 这里可以设置时长
                            }
                            else
                            {
                                NewData[(i * 7) + 1] = Convert.ToByte(panelId);
                                NewData[(i * 7) + 2] = 0;
                                NewData[(i * 7) + 3] = data[5];
                                NewData[(i * 7) + 4] = data[6];
                                NewData[(i * 7) + 5] = data[7];
                                NewData[(i * 7) + 6] = 0;
                                NewData[(i * 7) + 7] = 1;
                            }
                        }
                        dicNanoleafObjs.ElementAt(a).Value.CurrentTablesEx.Add(NewData);
                    }
                    else if (dicNanoleafObjs.ElementAt(a).Value.ext_api_version == "v2")  //实际是v3
                    {
                        #region init
                        // This frame is built exactly like the canvas-pass frame; only the
                        // dictionary differs.
                        string ID = dicNanoleafObjs.ElementAt(a).Value.id;
                        NanoleafConfig NanoleafConfigs = dicNanoleafObjs.ElementAt(a).Value.configs;
                        byte[] NewData = new byte[(NanoleafConfigs.panelLayout.layout.positionData.Count * 8) + 2];
                        NewData[0] = Convert.ToByte(NanoleafConfigs.panelLayout.layout.positionData.Count / 256);
                        NewData[1] = Convert.ToByte(NanoleafConfigs.panelLayout.layout.positionData.Count % 256);
                        #endregion
                        for (int i = 0; i < NanoleafConfigs.panelLayout.layout.positionData.Count; i++)
                        {
                            string keyPanel = ID + "_" + Convert.ToString(NanoleafConfigs.panelLayout.layout.positionData[i].panelId);
                            if (dicNanoleafPanelExternalMapping16Zone.ContainsKey(keyPanel) == true)  //此时ID已经是ProductID
                            {
                                NewData[(i * 8) + 2] = Convert.ToByte(NanoleafConfigs.panelLayout.layout.positionData[i].panelId / 256);
                                NewData[(i * 8) + 3] = Convert.ToByte(NanoleafConfigs.panelLayout.layout.positionData[i].panelId % 256);
                                NewData[(i * 8) + 4] = data[(dicNanoleafPanelExternalMapping16Zone[keyPanel] * 3) + 9];
                                NewData[(i * 8) + 5] = data[(dicNanoleafPanelExternalMapping16Zone[keyPanel] * 3) + 10];
                                NewData[(i * 8) + 6] = data[(dicNanoleafPanelExternalMapping16Zone[keyPanel] * 3) + 11];
                                NewData[(i * 8) + 7] = 0;
                                NewData[(i * 8) + 8] = 0;
                                NewData[(i * 8) + 9] = 1;
                            }
                            else
                            {
                                NewData[(i * 8) + 2] = Convert.ToByte(NanoleafConfigs.panelLayout.layout.positionData[i].panelId / 256);
                                NewData[(i * 8) + 3] = Convert.ToByte(NanoleafConfigs.panelLayout.layout.positionData[i].panelId % 256);
                                NewData[(i * 8) + 4] = data[5];
                                NewData[(i * 8) + 5] = data[6];
                                NewData[(i * 8) + 6] = data[7];
                                NewData[(i * 8) + 7] = 0;
                                NewData[(i * 8) + 8] = 0;
                                NewData[(i * 8) + 9] = 1;
                            }
                        }
                        dicNanoleafObjs.ElementAt(a).Value.CurrentTablesEx.Add(NewData);
                    }
                }
            }
            #endregion
        }
        #endregion
    }
}
