// The stand-in phone's console: starts the app, then reads one command per line from SCRIPT or
// standard input and prints what the commands show.
using System;
using System.IO;

namespace Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = null, server = null, script = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else if (args[i] == "--server" && i + 1 < args.Length) server = args[++i];
                else if (args[i] == "--help" || args[i] == "-h")
                {
                    Console.WriteLine("usage: dotnet run --project stubs/Device -- [--data DIR] [--server URL] [SCRIPT]");
                    return 0;
                }
                else script = args[i];
            }
            TextReader input = script == null ? Console.In : new StreamReader(script);
            bool echo = script != null || Console.IsInputRedirected;
            using (var phone = Phone.Start(data, server))
            {
                Console.WriteLine("SalesPro is running on the stand-in phone (data " + phone.DataDir + ", server " + phone.ServerUrl + ")");
                string line;
                while ((line = input.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                    if (echo) Console.WriteLine("> " + line.Trim());
                    try
                    {
                        Console.Write(phone.Run(line));
                    }
                    catch (PhoneException ex)
                    {
                        Console.WriteLine("! " + ex.Message);
                        if (StandIn.Apps.Crash != null) return 1;
                    }
                }
            }
            return 0;
        }
    }
}
