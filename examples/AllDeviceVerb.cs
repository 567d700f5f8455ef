/*
 * Runs one AllDevice style from the command line, then prints what reached the attached HID
 * devices. AllDeviceVerb parses the style and colour, calls the matching Set_Style method, then
 * polls ReportCount until the total stops growing, and prints each device's reports. Both
 * ReportCount and the printing loop read a device's lists under a lock on that device object,
 * since the animation threads can still be adding reports.
 */
using System;
using System.Linq;
using System.Threading;
using MsiHid;
using MysticLight_AllDevice.Device;

namespace Examples
{
    public static partial class Program
    {
        // alldevice <style> <r> <g> <b>: with the stand-in devices of HID_DEVICES attached, sets the
        // style through AllDevice as 005 does and prints every report that each device was sent.
        static int AllDeviceVerb(string[] args)
        {
            // Four arguments after the verb are needed (style, red, green, blue); with fewer, the
            // usage is printed and 1 is returned.
            if (args.Length < 5)
                return Usage();
            var devices = new AllDevice();
            // byte.Parse throws for anything that is not a whole number from 0 to 255, so a colour
            // such as 300 ends with an exception rather than the usage text.
            byte r = byte.Parse(args[2]), g = byte.Parse(args[3]), b = byte.Parse(args[4]);
            // Style names must match exactly, case included; an unknown one prints the usage. Off
            // ignores the parsed colour.
            switch (args[1])
            {
                case "Static": devices.Set_Style_Static(0, r, g, b); break;
                case "StaticWithOutKeyboard": devices.Set_Style_StaticWithOutKeyboard(0, r, g, b); break;
                case "Breath": devices.Set_Style_Breath(0, r, g, b); break;
                case "Off": devices.Set_Style_Off(); break;
                case "LevelUp": devices.Set_Style_LevelUp(r, g, b, 0); break;
                case "LowHP": devices.Set_Style_LowHP(r, g, b, 0); break;
                case "Assassination": devices.Set_Style_Assassination(r, g, b, 0); break;
                case "SpecialAttack": devices.Set_Style_SpecialAttack(r, g, b, 0); break;
                case "Circle": devices.Set_Style_Circle(0, 100, r, g, b); break;
                case "AnimusLogin": devices.Set_Style_AnimusLogin(r, g, b, 0); break;
                case "Burn": devices.Set_Style_Burn(r, g, b, 0); break;
                case "Poison": devices.Set_Style_Poison(r, g, b, 0); break;
                case "AnimusPulse": devices.Set_Style_AnimusPulse(r, g, b, 0); break;
                case "HeadShot": devices.Set_Style_HeadShot(r, g, b, 0); break;
                case "Territory": devices.Set_Style_Territory(r, g, b, 0); break;
                case "basic_warrior": devices.Set_Style_basic_warrior(r, g, b, 0); break;
                case "basic_hunter": devices.Set_Style_basic_hunter(r, g, b, 0); break;
                case "basic_assassin": devices.Set_Style_basic_assassin(r, g, b, 0); break;
                case "basic_health": devices.Set_Style_basic_health(r, g, b, 0); break;
                case "atk_parry": devices.Set_Style_atk_parry(r, g, b, 0); break;
                case "cast_loot": devices.Set_Style_cast_loot(r, g, b, 0); break;
                case "debuff_death": devices.Set_Style_debuff_death(r, g, b, 0); break;
                case "debuff_low_oxygen": devices.Set_Style_debuff_low_oxygen(r, g, b, 0); break;
                case "sta_high_lv_npc": devices.Set_Style_sta_high_lv_npc(r, g, b, 0); break;
                default: return Usage();
            }
            // the animations run on threads of their own: wait until no device has been sent anything for a while
            int sent = -1;
            // Because sent starts at -1, the loop runs at least once. It stops when two counts
            // taken half a second apart agree: counts 0, 12, 20, 20 stop after the fourth read,
            // and with no device attached it stops after the second.
            while (sent != ReportCount())
            {
                sent = ReportCount();
                Thread.Sleep(500);
            }
            foreach (var device in HID_Basic.AllAttached)
            {
                // Each device is headed by its vendor and product IDs as four hex digits each,
                // followed by its feature reports and then its output reports as hyphen-separated
                // hex.
                Console.WriteLine(device.VID.ToString("X4") + ":" + device.PID.ToString("X4"));
                lock (device)
                    foreach (var report in device.FeatureLog.Concat(device.Outputs))
                        Console.WriteLine("  " + BitConverter.ToString(report));
            }
            return 0;
        }

        /// <summary>
        /// Sums the feature and output reports across every attached device; the sum is 0 when none
        /// are attached.
        /// </summary>
        static int ReportCount()
        {
            int count = 0;
            foreach (var device in HID_Basic.AllAttached)
                lock (device)
                    count += device.FeatureLog.Count + device.Outputs.Count;
            return count;
        }
    }
}
