using System;

namespace Example
{
    /// <summary>
    /// The start. Arguments: host username password. Reads typed lines such as "L1 LEVEL_UP 1" and
    /// prints every output change.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: Example <host> <username> <password>");
                return;
            }
            Host host = new Host();
            host.Printed += Console.WriteLine;
            host.Start(args[0], args[1], args[2]);

            string line;
            while ((line = Console.ReadLine()) != null)
                host.Handle(line);
            host.Stop();
        }
    }
}
