/*
 * Declares Cdecl bindings to Lib\SDKDLL.dll for lighting control; the enums here are handed to the
 * native calls as plain integers.
 */
using System.Runtime.InteropServices;

namespace NORMEDEX
{
    #region CoolMaster
    /// <summary>
    /// SetControlDevice receives these values as ints, so their numbering from 0 to 4 must stay as
    /// it is.
    /// </summary>
    public enum DEVICE_INDEX
    {
        DEV_MKeys_L = 0,
        DEV_MKeys_S = 1,
        DEV_MKeys_L_White = 2,
        DEV_MKeys_M_White = 3,
        DEV_MMouse_L = 4
    };

    /// <summary>
    /// The keyboard SDK's effect numbers, passed to SwitchLedEffect as they are.
    /// </summary>
    public enum EFF_INDEX
    {
    };

    internal static class CoolMaster
    {
        internal const string DLL_FileName = "Lib\\SDKDLL.dll";

        [DllImport(DLL_FileName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetControlDevice(DEVICE_INDEX devIndex);
        /// <summary>
        /// Only IsDevicePlug marshals its bool result as one byte; the other bool returns and
        /// parameters use the default 4-byte Win32 BOOL.
        /// </summary>
        [DllImport(DLL_FileName, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool IsDevicePlug();
        [DllImport(DLL_FileName, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool EnableLedControl(bool bEnable);
        [DllImport(DLL_FileName, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SwitchLedEffect(EFF_INDEX iEffectIndex);
        /// <summary>
        /// The default of false applies only to managed callers that leave out the argument.
        /// </summary>
        [DllImport(DLL_FileName, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RefreshLed(bool bAuto = false);
        [DllImport(DLL_FileName, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetFullLedColor(int r, int g, int b);
    }

    #endregion
}
