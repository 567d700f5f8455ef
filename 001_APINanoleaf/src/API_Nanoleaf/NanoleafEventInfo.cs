/*
 * Wraps a list of NanoleafEvent entries under the property name events.
 */
using System.Collections.Generic;

namespace API_Nanoleaf
{
    public class NanoleafEventInfo
    {
        public List<NanoleafEvent> events { get; set; }
    }
}
