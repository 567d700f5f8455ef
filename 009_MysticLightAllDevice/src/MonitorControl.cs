/*
 * Switches displays off or back on from code. Off broadcasts a WM_SYSCOMMAND monitor-power message
 * to every top-level window. On sends no power message. It moves the mouse one pixel down and back
 * instead, and that input wakes the display.
 */
using System;
using System.Runtime.InteropServices;

namespace MysticLight_AllDevice
{
    class MonitorControl
    {
        enum MonitorState
        {
            /// <summary>
            /// These are the lParam values for SC_MONITORPOWER. Only MONITOR_OFF is sent here.
            /// </summary>
            MONITOR_ON = -1,
            MONITOR_OFF = 2,
            MONITOR_STANBY = 1
        }

        static readonly IntPtr HWND_BROADCAST = new IntPtr(0xffff);

        const int WM_SYSCOMMAND = 0x0112;
        const int SC_MONITORPOWER = 0xF170;

        const int MOUSEEVENTF_MOVE = 0x0001;    

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        static extern int SendMessage(IntPtr hWnd, int hMsg, int wParam, int lParam);

        [DllImport("user32.dll", EntryPoint = "GetActiveWindow")]
        static extern IntPtr GetActiveWindow();

        [DllImport("user32.dll", EntryPoint = "mouse_event")]
        static extern void mouse_event(
            Int32 dwFlags, Int32 dx, Int32 dy, Int32 dwData, UIntPtr dwExtraInfo
        );


        public static void MonitorOnOff(bool OnOff)
        {            
            int state = 0;

            if (OnOff)
            {
                // The two opposite moves leave the pointer exactly where it started, with a 40 ms
                // pause between them.
                mouse_event(MOUSEEVENTF_MOVE, 0, 1, 0, UIntPtr.Zero);
                System.Threading.Thread.Sleep(40);
                mouse_event(MOUSEEVENTF_MOVE, 0, -1, 0, UIntPtr.Zero);
            }
            else
            {
                state = (int)MonitorState.MONITOR_OFF;
                SendMessage(HWND_BROADCAST, WM_SYSCOMMAND, SC_MONITORPOWER, state);
            }

        }
    }
}
