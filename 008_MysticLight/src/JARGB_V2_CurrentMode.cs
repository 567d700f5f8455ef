/*
 * Codes 0, 1 and 2 for the current JARGB V2 mode.
 */
namespace Mystic_Light
{
    public enum JARGB_V2_CurrentMode
    {
        NonScan = 0x00,
        Gen1 = 0x01,
        Gen2 = 0x02
    };
}
