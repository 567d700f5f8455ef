/*
 * DNS record type codes with their standard numbers; 255 requests records of all types in a query.
 */
namespace Tmds.MDns
{
    enum RecordType
    {
        A = 1,
        PTR = 12,
        TXT = 16,
        AAAA = 28,
        SRV = 33,
        All = 255
    }
}
