// Starts the time service stand-in: `dotnet run --project stubs/TimeService [PORT]` (default port 8123).
using System;
using System.Threading;

namespace TimeService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8123;
            port = Server.Start(port);
            Console.WriteLine("Time service on http://127.0.0.1:" + port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
