/*
 * Groups the on flag with brightness, hue, sat and ct, each held as a NanoleafValue with value,
 * min and max fields, plus colorMode as text.
 */
namespace API_Nanoleaf
{
    public class NanoleafState //设备的状态参数1
    {
        public NanoleafOnOff on { get; set; }
        public NanoleafValue  brightness { get; set; }
        public NanoleafValue hue { get; set; }
        public NanoleafValue sat { get; set; }
        public NanoleafValue ct { get; set; }
        public string colorMode { get; set; }
    }
}
