using System;
using System.Runtime.InteropServices;

namespace NORMEDEX
{
    #region Class_DLL_F7550 - Separate class for functions inside NormeDexDll.dll
    /// <summary>
    /// Holds the P/Invoke entry points for NormeDexDll.dll, kept apart from the lighting enums and
    /// settings structs below.
    /// </summary>
    internal static class Class_DLL_F7550
    {
        /// <summary>
        /// This is a bare file name, so Windows looks for it through the normal DLL search order,
        /// starting with the application directory. If it is missing, the first call throws
        /// DllNotFoundException rather than failing at startup.
        /// </summary>
        internal const string DLL_FileName = "NormeDexDll.dll";

        /// <summary>
        /// Cdecl must match how the native export was built, or the stack is unbalanced after each
        /// call. All four arguments are passed as single bytes, so byte-backed enums such as
        /// ColorMode can be cast straight in. The int result is returned as is, with no check made
        /// here.
        /// </summary>
        [DllImport(DLL_FileName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int _SetType(byte type, byte tmp1, byte tmp2, byte tmp3);
    }
    #endregion

    #region Fanskit
    /// <summary>
    /// Define Color Mode
    /// </summary>
    public enum ColorMode : byte
    {
        /// <summary>
        /// Random Color Mode
        /// </summary>
        Random = 0xA0,
        /// <summary>
        /// Specify Color Mode
        /// </summary>
        SpecifyColor = 0x20,
    }

    /// <summary>
    /// Define Fan Color Cycle Breathing Speed
    /// </summary>
    public enum FanColorCycleSpeed : byte
    {
        /// <summary>
        /// Level 1
        /// </summary>
        SpeedLV1 = 0x96,
        /// <summary>
        /// Level 2
        /// </summary>
        SpeedLV2 = 0x8C,
        /// <summary>
        /// Level 3
        /// </summary>
        SpeedLV3 = 0x80,
        /// <summary>
        /// Level 4
        /// </summary>
        SpeedLV4 = 0x6E,
        /// <summary>
        /// Level 5
        /// </summary>
        SpeedLV5 = 0x68,
    }

    /// <summary>
    /// Define Fan Color Circle Breathing Light
    /// </summary>
    public enum FanColorCycleBright : byte
    {
        /// <summary>
        /// Level 1
        /// </summary>
        BrightLV1 = 0x10,
        /// <summary>
        /// Level 2
        /// </summary>
        BrightLV2 = 0x40,
        /// <summary>
        /// Level 3
        /// </summary>
        BrightLV3 = 0x7F,
    }

    /// <summary>
    /// Store your setting
    /// </summary>
    public struct FanSetting
    {
        /// <summary>
        /// Fan speed with 10%~100%
        /// </summary>
        public int RPM_Percent;
    }

    /// <summary>
    /// Store your Clock setting
    /// </summary>
    public struct ClockSetting
    {
        /// <summary>
        /// GPU clock~OC mode.
        /// </summary>
        public int Clock_OC;
        /// <summary>
        /// GPU clock~Gaming mode.
        /// </summary>
        public int Clock_Gaming;
        /// <summary>
        /// GPU clock~Silent mode.
        /// </summary>
        public int Clock_Silent;
    }
    /// <summary>
    /// Define Breathing Light control speed
    /// </summary>
    public enum BreathingSpeed : byte
    {
        /// <summary>
        /// Level 1
        /// </summary>
        SpeedLV1 = 0x3C,
        /// <summary>
        /// Level 2
        /// </summary>
        SpeedLV2 = 0x37,
        /// <summary>
        /// Level 3
        /// </summary>
        SpeedLV3 = 0x31,
        /// <summary>
        /// Level 4
        /// </summary>
        SpeedLV4 = 0x2C,
        /// <summary>
        /// Level 5
        /// </summary>
        SpeedLV5 = 0x26,
    }
    #endregion
}
