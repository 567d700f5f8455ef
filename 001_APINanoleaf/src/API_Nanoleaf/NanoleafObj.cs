/*
 * Runtime object for one controller. Its id and ext_api_version choose how the zone color methods
 * build frames, and those methods append each finished frame to CurrentTablesEx. It also carries a
 * socket, address and endpoint, per-instance lock objects, cancel flags, and task handles for two
 * loops.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net;
using System.Net.Sockets;

namespace API_Nanoleaf
{
    public class NanoleafObj //需要认证才需要此处类，带IP
    {
        /// <summary>
        /// The id is joined with each panel id as "id_panelId" to look up the zone mappings, so two
        /// entries with the same id would share one set of mappings.
        /// </summary>
        public string id { get; set; } //在V1里是device id，在V3里是Progroup id，不能重复
        public string ext_api_version { get; set; }// v2 (V1版本另外一个版本) v1
        public NanoleafConfig configs { get; set; } //须包含IP、token、ID信息

        public List<byte[]> TempCurrentTables = new List<byte[]>(); //需要持续build的tables Lightpanel
        public List<byte[]> CurrentTables = new List<byte[]>(); //需要持续build的tables Lightpanel
        public List<byte[]> CurrentTablesEx = new List<byte[]>(); //对Lightpanels，Canvas循环调用的画图函数
        public object TablesLocker = new object();   //此对象中的锁对外不共享
        public object ControlLoopLocker = new object();
        public Socket _socket;
        public IPAddress _serverAddr;
        public IPEndPoint _endPoint;
        public bool isCancelExternalControlLoop;
        public bool isCancelRegisteringHTTPEventLoop;
        public Task ExternalControlLoop;
        public Task RegisteringHTTPEventLoop;
    }
}
