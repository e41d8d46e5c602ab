// Game-server stand-in: console start. `GameServer --port N [--pay-port 8058]`, runs until killed.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 0, payPort = 0;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--pay-port") payPort = int.Parse(args[i + 1]);
            }
            if (port == 0)
            {
                Console.Error.WriteLine("usage: GameServer --port N [--pay-port N]");
                return 2;
            }
            new Server(port, null, payPort).Start();
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
