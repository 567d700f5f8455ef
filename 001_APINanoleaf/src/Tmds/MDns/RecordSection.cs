/*
 * Names the three DNS message sections that follow the question: answer, authority and additional.
 */
namespace Tmds.MDns
{
    enum RecordSection
    {
        Answer,
        Authority,
        Additional
    }
}
