// Starts the stand-in for the display controller (see DisplayController.cs).
using System;
using System.Threading;

namespace DisplayStub
{
    internal static class Program
    {
        private const int DEF_PORT = 8000;

        private static void Main(string[] args)
        {
            int port = (args.Length > 0) ? int.Parse(args[0]) : DEF_PORT;
            DisplayController controller = new DisplayController(port, Console.Out);
            controller.Start();
            Console.WriteLine("Display stand-in listening on 127.0.0.1:{0}", controller.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
