/*
 * Common header of a DNS resource record: owner name, type, class, TTL in seconds, and the byte
 * length of the record data that follows.
 */
namespace Tmds.MDns
{
    struct RecordHeader
    {
        public Name Name;
        public RecordType Type;
        public RecordClass Class;
        public uint Ttl;
        public ushort DataLength;
    }
}
