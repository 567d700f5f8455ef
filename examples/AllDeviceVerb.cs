using System;
using System.Linq;
using MsiHid;
using MysticLight_AllDevice.Device;

namespace Examples
{
    public static partial class Program
    {
        // alldevice <style> <r> <g> <b>: with the stand-in devices of HID_DEVICES attached, sets the
        // style (Static, Breath, Off, LevelUp, AnimusLogin, ...) through AllDevice as 005 does and
        // prints the reports that each device was sent.
        static int AllDeviceVerb(string[] args)
        {
            var devices = new AllDevice();
            byte r = byte.Parse(args[2]), g = byte.Parse(args[3]), b = byte.Parse(args[4]);
            switch (args[1])
            {
                case "Static": devices.Set_Style_Static(0, r, g, b); break;
                case "Breath": devices.Set_Style_Breath(0, r, g, b); break;
                case "Off": devices.Set_Style_Off(); break;
                default: typeof(AllDevice).GetMethod("Set_Style_" + args[1]).Invoke(devices, new object[] { r, g, b, 0 }); break;
            }
            System.Threading.Thread.Sleep(500);
            foreach (var device in HID_Basic.AllAttached)
            {
                Console.WriteLine(device.VID.ToString("X4") + ":" + device.PID.ToString("X4"));
                foreach (var report in device.Features.Values.Concat(device.Outputs))
                    Console.WriteLine("  " + BitConverter.ToString(report));
            }
            return 0;
        }
    }
}
