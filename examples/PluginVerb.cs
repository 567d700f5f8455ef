using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using API_Dynamic;
using CS_CommonAPI;

namespace Examples
{
    // The host app's part for the 002 plug-in: it loads PluginClass, hands it the platform data and
    // its callback, starts it, then passes commands to it.
    public static class PluginHost
    {
        /// <summary>Creates and starts the plug-in as the host does; the callback answers the game-list request from a file and prints what goes to "Kernel".</summary>
        public static PluginClass Start(string regRoot, string dataPath, string gameListFile, string manufacturer, string model, string pcb, Action<string> print)
        {
            var plugin = new PluginClass();
            plugin.ComponentID(1);
            plugin.Transfer_StructData(new Struct_PlatformInfo
            {
                UI_Platform = 1,
                Platform_Type = 3,
                OS_LCID = CultureInfo.CurrentCulture.LCID,
                Platform_Manufacturer = manufacturer,
                MKT = model,
                Model = model,
                PCB_Ver = pcb,
                Path_Reg_Root = regRoot,
                Path_DC_Data = dataPath,
                VGA_Information = new Struct_VGA_Information[0]
            });
            plugin.Transfer_ToAPI((component, data) =>
            {
                if (component == "Base Module" && data.Length == 2 && data[1] == 1)
                    return Encoding.UTF8.GetBytes(File.ReadAllText(gameListFile));
                print(component + " <- " + BitConverter.ToString(data.Take(8).ToArray()) + " " + Encoding.UTF8.GetString(data.Skip(data[0] == 0 ? 2 : 8).ToArray()));
                return new byte[] { 1 };
            });
            print("MainEntry: " + plugin.MainEntry());
            return plugin;
        }

        public static byte[] ParseHex(string hex) =>
            hex.Split(new[] { ' ', '-', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(h => Convert.ToByte(h, 16)).ToArray();
    }

    public static partial class Program
    {
        // plugin <registry root> <data folder> <game list JSON file> <manufacturer> <model> <pcb> [hex command ...]
        static int PluginVerb(string[] args)
        {
            PluginClass plugin = PluginHost.Start(args[1], args[2], args[3], args[4], args[5], args[6], Console.WriteLine);
            foreach (string hex in args.Skip(7))
                Console.WriteLine(hex + " -> " + BitConverter.ToString(plugin.Transfer_Command(PluginHost.ParseHex(hex))));
            plugin.Release();
            return 0;
        }
    }
}
