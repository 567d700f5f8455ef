/*
 * Holds an address, a port and a protocol name for a stream control endpoint, all stored as
 * strings, the port included.
 */
namespace API_Nanoleaf
{
    public class NanoleafExtControl  //留出扩展UDP或TCP连接
    {
        public string streamControlIpAddr { get; set; }
        public string streamControlPort { get; set; }
        public string streamControlProtocol { get; set; }
    }
}
