// Starts the stand-in licence server, which always refuses, on the URL given as the first argument.
using System;
using System.Threading;

namespace LicenseServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            using (var server = new LicenseServer(prefix))
            {
                server.Start();
                Console.WriteLine($"Stand-in licence server (always refuses) listening on {prefix}");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
