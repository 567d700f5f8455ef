/*
 * Data of a DNS SRV record: priority and weight for choosing among targets, the service port, and
 * the target host name.
 */
namespace Tmds.MDns
{
    struct SrvRecord
    {
        public ushort Priority;
        public ushort Weight;
        public ushort Port;
        public Name Target;
    }
}
