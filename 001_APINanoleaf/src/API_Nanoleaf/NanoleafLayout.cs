/*
 * Holds the panel side length and the positionData list, whose order fixes the record order of
 * each zone color frame.
 */
using System;
using System.Collections.Generic;

namespace API_Nanoleaf
{
    public class NanoleafLayout //设备的配置信息1
    {
        public Int32 sideLength { get; set; }
        public List<NanoleafPosition> positionData { get; set; }
    }
}
