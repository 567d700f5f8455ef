using System;
using System.Threading;
using API_PhilipsHue;

namespace Examples
{
    public static partial class Program
    {
        // hue <address> <port> <r> <g> <b>: pairs with the bridge at that address as 005 does with a
        // bridge it restored, sets a colour on all its lights and prints the bridge.
        static int HueVerb(string[] args)
        {
            var hue = new Hue();
            var info = new HueInfo { id = args[1] + ":" + args[2], ipaddress_v4 = args[1], port = args[2] };
            hue.dicHueInfos.Add(info.id, info);
            if (!hue.Register(info.id))
            {
                Console.WriteLine(info.available ? "not paired: press the bridge's link button and try again" : "not paired: no bridge at that address");
                return 1;
            }
            Console.WriteLine("paired: user " + info.username + ", " + info.num_lights + " lights");
            hue.SetColor(new RGBColor(byte.Parse(args[3]), byte.Parse(args[4]), byte.Parse(args[5])));
            Thread.Sleep(500);
            Console.WriteLine("colour sent");
            return 0;
        }
    }
}
