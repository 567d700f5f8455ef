using System;
using System.Runtime.InteropServices;

namespace NORMEDEX
{
    /// <summary>
    /// A named Windows mutex, shared with the other programs that use the same device.
    /// </summary>
    public class Class_Mutex
    {
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "CreateMutexW")]
        private static extern IntPtr CreateMutexW(IntPtr lpMutexAttributes, bool bInitialOwner, string lpName);

        public IntPtr CreateMutex(string Name, bool InitialOwner) => CreateMutexW(IntPtr.Zero, InitialOwner, Name);
    }
}
