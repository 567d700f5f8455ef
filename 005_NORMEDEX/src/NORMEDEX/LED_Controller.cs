/*
 * Declares two enumerations with explicit integer values and an interface whose members set
 * lighting effects from colour bytes, brightness, speed and direction, most with an optional Save
 * flag that defaults to false.
 */
namespace NORMEDEX
{
    public enum JARGB_V2_CurrentMode
    {
        NonScan = 0,
        Gen1 = 1,
        Gen2 = 2
    }

    public enum JARGB_V2_PageState
    {
        NonScan = 0,
        Gen1 = 1,
        Gen2Basic = 2,
        Gen2Advance = 3,
        Last = 4
    }

    public interface SetDeviceLED
    {
        void Init();

        void SetLED_Off(bool Save = false);


        /// <summary>
        /// None of the three Sync members takes a Save argument.
        /// </summary>
        void SetLED_Off_Sync();


        void SetLED_Steady(bool IsColourCycle, byte R, byte G, byte B, byte Brightness, bool Save = false);


        void SetLED_Steady_Sync(byte R, byte G, byte B, byte Brightness);

        /// <summary>
        /// The colour array's length is not fixed by this signature.
        /// </summary>
        void SetLED_Breath(bool IsColourCycle, byte[] ColorArr, byte Brightness, byte Speed, byte Dir, bool Save = false);


        void SetLED_ColorCycle(bool IsColourCycle, byte[] ColorArr, byte Brightness, byte Speed, byte Dir, bool Save = false);


        void SetLED_ColorCycle_Sync();


        void SetLED_Wave(bool IsColourCycle, byte[] ColorArr, byte Brightness, byte Speed, byte Dir, bool Save = false);


        void SetLED_Customize(bool Save = false);
    }
}
