/*
 * One DNS question entry, made of a name, a record type and a record class, as found in a query's
 * question section.
 */
namespace Tmds.MDns
{
    struct Question
    {
        public Name QName;
        public RecordType QType;
        public RecordClass QClass;
    }
}
