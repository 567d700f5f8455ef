/*
 * Gives the device drivers that derive from it protected static access to the HID_Basic calls:
 * checking that a device is connected, opening it for overlapped I/O, writing output and reading
 * input through the overlapped calls, and closing it.
 */
using System;
using MsiHid;

namespace NORMEDEX
{
    /// <summary>
    /// A HID device driver's access to the HID wrapper.
    /// </summary>
    public class HID_Base
    {
        protected static int HID_Basic_IsDeviceConnect(int VID, int PID, int MI, int COL) => HID_Basic.IsDeviceConnect(VID, PID, MI, COL);

        protected static IntPtr HID_Basic_OpenMyDevice_Overlapped(int VID, int PID, int MI, int COL, int Index) => HID_Basic.openMyDevice_Overlapped(VID, PID, MI, COL, Index);

        /// <summary>
        /// Takes a handle such as the one HID_Basic_OpenMyDevice_Overlapped returns.
        /// </summary>
        protected static int HID_Basic_CloseDevice(IntPtr Device) => HID_Basic.CloseDevice(Device);

        protected static int HID_Basic_WriteDeviceOutput_Overlapped(IntPtr Device, byte[] Data, ulong Length) => HID_Basic.WriteDeviceOutput_Overlapped(Device, Data, Length);

        protected static int HID_Basic_ReadDeviceInput_Overlapped(IntPtr Device, byte[] Data, ulong Length) => HID_Basic.ReadDeviceInput_Overlapped(Device, Data, Length);
    }
}
