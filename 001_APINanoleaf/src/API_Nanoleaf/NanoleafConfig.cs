/*
 * Groups a controller's descriptive strings with its state, effects and panel layout; the zone
 * color methods read panelLayout.layout.positionData for panel ids and their order.
 */
using System.Net.Sockets;

namespace API_Nanoleaf
{
    public class NanoleafConfig //设备的配置类,三个可直接得到
    {
        public string name { get; set; }
        public string serialNo { get; set; }
        public string manufacturer { get; set; }
        public string firmwareVersion { get; set; }
        public string model { get; set; }
        public NanoleafState state { get; set; }
        public NanoleafEffects effects { get; set; }
        public NanoleafPanelLayout panelLayout { get; set; }
    }
}
