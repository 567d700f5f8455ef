/*
 * Sends the first command-line argument to the matching verb method, whose return value becomes
 * the process exit code: 0 when the verb ran, 1 when the usage was printed or a pairing failed.
 */
using System;

namespace Examples
{
    // Plays the caller's or host's part for each library or plug-in: one verb each.
    public static partial class Program
    {
        public static int Main(string[] args)
        {
            // With no arguments the verb is empty, which matches no case, so the usage is printed.
            string verb = args.Length > 0 ? args[0] : "";
            switch (verb)
            {
                case "syncdata":
                    return SyncDataVerb(args);
                case "plugin":
                    return PluginVerb(args);
                case "nanoleaf":
                    return NanoleafVerb(args);
                case "hue":
                    return HueVerb(args);
                case "alldevice":
                    return AllDeviceVerb(args);
                default:
                    return Usage();
            }
        }

        static int Usage()
        {
            // The alldevice line shows that the devices to attach come from the HID_DEVICES
            // environment variable as comma-separated VID:PID pairs.
            Console.WriteLine("usage: Examples.exe syncdata <text> <key>\n       Examples.exe plugin <registry root> <data folder> <game list JSON file> <manufacturer> <model> <pcb> [hex command ...]\n       Examples.exe nanoleaf <address> <port> <r> <g> <b>\n       Examples.exe hue <address> <port> <r> <g> <b>\n       HID_DEVICES=VID:PID,... Examples.exe alldevice <style> <r> <g> <b>\n         (style: Static, StaticWithOutKeyboard, Breath, Off, LevelUp, LowHP, Assassination, SpecialAttack, Circle,\n          AnimusLogin, Burn, Poison, AnimusPulse, HeadShot, Territory, basic_warrior, basic_hunter, basic_assassin,\n          basic_health, atk_parry, cast_loot, debuff_death, debuff_low_oxygen, sta_high_lv_npc)");
            return 1;
        }

        // syncdata <text> <key>: encrypts the text as the data files hold it, then decrypts it back
        static int SyncDataVerb(string[] args)
        {
            // The same key is used both ways. DecryptBase64 gets the encrypted text from its
            // eighth character on, so the first seven characters of EncryptBase64's result are not
            // part of what it decrypts.
            string enc = SyncData.C_Encrypt.EncryptBase64(args[1], args[2]);
            Console.WriteLine("encrypted: " + enc);
            Console.WriteLine("decrypted: " + SyncData.C_Encrypt.DecryptBase64(enc.Substring(7), args[2]));
            return 0;
        }
    }
}
