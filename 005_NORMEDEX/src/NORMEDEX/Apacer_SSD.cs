/*
 * Declares native bindings to LEDControl.dll for an SSD. GetSSDInfo fills two fixed-size ANSI
 * string structs with the model name and firmware for a device number. LED_LEDCtrl passes every
 * lighting parameter as a plain int.
 */
using System.Runtime.InteropServices;

namespace NORMEDEX
{
    internal static class Apacer_SSD
    {
        internal const string DLL_FileName = "LEDControl.dll";

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct FWInfo
        {
            /// <summary>
            /// Inline 9-byte buffer; the marshaller drops the terminating null, so at most 8
            /// firmware characters come back.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string FW;
        };

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct ModelNameInfo
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
            public string ModelName;
        };

        /// <summary>
        /// Both imports marshal their bool result as one byte rather than the default 4-byte Win32
        /// BOOL.
        /// </summary>
        [DllImport(DLL_FileName, EntryPoint = "GetSSDInfo", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool GetSSDInfo(int DevNo, out ModelNameInfo ModelName, out FWInfo FW);

        [DllImport(DLL_FileName, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool LED_LEDCtrl(int DevNo, int style, int Color, int Color_R, int Color_G, int Color_B, int Brightness, int Speed, int Frame, int Hue, int Saturation, int Value);
    }
}
