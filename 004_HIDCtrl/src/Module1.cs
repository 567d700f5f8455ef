/*
 * Exposes kernel32's CloseHandle, which takes the handle as an unsafe pointer and records the last
 * Win32 error.
 */
using System.Runtime.InteropServices;

namespace HIDCtrl
{
    internal static class Module1
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern unsafe bool CloseHandle(void* hObject);
    }
}
