// Stand-in for the RALRAREX DCP-555 DSP. Arguments: username password. Listens on
// 127.0.0.1:4197. A typed line "<path> <value>" changes a value as the device's own
// panel would, and publishes it.
using System;

namespace Dcp555Device
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Dcp555Device <username> <password>");
                return;
            }
            DeviceServer device = new DeviceServer(args[0], args[1]);
            device.Start();
            Console.WriteLine("DCP-555 stand-in listening on 127.0.0.1:4197");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] parts = line.Trim().Split(new[] { ' ' }, 2);
                if (parts.Length == 2) device.SetFromPanel(parts[0], parts[1]);
            }
        }
    }
}
