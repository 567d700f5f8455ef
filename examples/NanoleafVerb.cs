using System;
using System.Threading;
using API_Nanoleaf;

namespace Examples
{
    public static partial class Program
    {
        // nanoleaf <address> <port> <r> <g> <b>: pairs with the panel controller at that address as
        // 005 does with a device it restored, sets a colour on every panel and prints the device.
        static int NanoleafVerb(string[] args)
        {
            var nanoleaf = new Nanoleaf();
            var info = new NanoleafInfo { id = args[1] + ":" + args[2], ipaddress_v4 = args[1], port = args[2] };
            nanoleaf.dicNanoleafInfos.Add(info.id, info);
            if (!nanoleaf.Register(info.id))
            {
                Console.WriteLine(info.available ? "not paired: hold the controller's pairing button and try again" : "not paired: no device at that address");
                return 1;
            }
            Console.WriteLine("paired: model " + info.model + ", " + info.num_lights + " panels, token " + info.user_token);
            nanoleaf.SetColor(new RGBColor(byte.Parse(args[3]), byte.Parse(args[4]), byte.Parse(args[5])));
            Thread.Sleep(1000);
            Console.WriteLine("colour sent");
            nanoleaf.RemoveInfos(info.id);
            return 0;
        }
    }
}
