/*
 * Holds an integer value with its min and max bounds; nothing here keeps value within that range.
 */
namespace API_Nanoleaf
{
    public class NanoleafValue  //设备的状态1
    {
        public int value { get; set; }
        public int max { get; set; }
        public int min { get; set; }
    }
}
