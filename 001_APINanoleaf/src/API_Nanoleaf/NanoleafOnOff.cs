/*
 * Wraps a single boolean named value, which is the on field of NanoleafState.
 */
namespace API_Nanoleaf
{
    public class NanoleafOnOff //设备的状态有无
    {
        public bool value { get; set; }
    }
}
