/*
 * Pairs a gesture number with a panel id for one event entry.
 */
using System;

namespace API_Nanoleaf
{
    public class NanoleafEvent
    {
        public Int32 gesture { get; set; }  //不一定返回这个
        public Int32 panelId { get; set; }
    }
}
