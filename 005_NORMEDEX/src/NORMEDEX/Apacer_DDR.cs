/*
 * Declares native entry points exported by WinRing0.dll so managed code can call them through
 * P/Invoke.
 */
using System.Runtime.InteropServices;

namespace NORMEDEX
{
    internal static class Apacer_DDR
    {
        internal const string DLL_FileName = "WinRing0.dll";

        /// <summary>
        /// The native result is marshalled as a one-byte bool rather than the default four-byte
        /// BOOL.
        /// </summary>
        [DllImport(DLL_FileName, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool InitializeOls();

        [DllImport(DLL_FileName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DeinitializeOls();

        [DllImport(DLL_FileName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int LEDGetAddress();

        /// <summary>
        /// Unlike the other imports, this uses StdCall; omitted trailing arguments are filled in at
        /// each call site, so colormode is 1 unless given.
        /// </summary>
        [DllImport(DLL_FileName, CallingConvention = CallingConvention.StdCall)]
        public static extern void LEDctrl(int ledcmd, int pos, int speed, int r, int g, int b, int frame = 0, int hue = 0, int saturation = 0, int value = 0, int autochange = 0, int colormode = 1);
    }
}
