// Part of the replacement of the app's web service (a stand-in, not the real service):
// standalone start, `dotnet run -- [--data DIR]`, runs until killed.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace WebService
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string dir = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length) dir = args[++i];
                else
                {
                    Console.Error.WriteLine("usage: WebService [--data DIR]");
                    return 2;
                }
            }
            var host = ServiceHost.Start(dir);
            var stop = new ManualResetEventSlim();
            using var term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.Set(); });
            using var intr = PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; stop.Set(); });
            Console.WriteLine("BaseUrl " + host.BaseUrl);
            Console.WriteLine("FtpUrl " + host.FtpUrl);
            Console.WriteLine("DataDir " + host.DataDir);
            stop.Wait();
            host.Dispose();
            return 0;
        }
    }
}
