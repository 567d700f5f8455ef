/*
 * Pairs the panel layout with a global orientation that is held as a NanoleafValue.
 */
namespace API_Nanoleaf
{
    public class NanoleafPanelLayout //设备的配置参数3
    {
        public NanoleafLayout layout { get; set; }
        public NanoleafValue globalOrientation { get; set; }
    }
}
