/*
 * Holds an enable flag and a string payload for monitor lighting.
 */
namespace NORMEDEX
{
    public class OptixMonitorLED
    {
        public bool enable { get; set; }
        public string data { get; set; }
    }
}
