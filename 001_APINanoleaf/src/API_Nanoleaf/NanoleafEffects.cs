/*
 * Holds the selected effect name and a list of effect names.
 */
using System.Collections.Generic;

namespace API_Nanoleaf
{
    public class NanoleafEffects //设备的状态参数2
    {
        public string select { get; set; }
        public List<string> effectsList { get; set; }
    }
}
