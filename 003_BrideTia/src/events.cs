/*
 * Holds one server event name plus the availability and request-type flags that GetExistEvent
 * copies from the server's list; the parameterless constructor leaves the name null.
 */
namespace BrideTia
{
    public class events
    {
        public bool IsAvailable { get; set; }
        public string event_name { get; set; }
        public bool IsTrigger { get; set; }
        public bool IsStartStop { get; set; }
        public bool IsSynchronize { get; set; }
        public bool IsDevice { get; set; }

        public events()
        {
        }
        public events(string _name)
        {
            this.event_name = _name;
        }
    }
}
