/*
 * DNS class codes with their standard numbers: Internet is 1, and All, meaning any class, is 255.
 */
namespace Tmds.MDns
{
    enum RecordClass
    {
        Internet = 1,
        All = 255
    }
}
