// Stand-in for the game's server, run on its own:
//   dotnet run --project stubs/GameServer -- [--port 5080] [--data ./server-data] [--quiet]
// Defaults come from GAME_SERVER_PORT and GAME_SERVER_DATA. The game finds it through GAME_SERVER_URL.
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;

namespace GameServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string portText = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            string data = Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
            bool quiet = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length) portText = args[++i];
                else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else if (args[i] == "--quiet") quiet = true;
                else
                {
                    Console.Error.WriteLine("usage: GameServer [--port N] [--data FOLDER] [--quiet]");
                    return 2;
                }
            }
            int port = 5080;
            if (!string.IsNullOrEmpty(portText) && !int.TryParse(portText, NumberStyles.Integer, CultureInfo.InvariantCulture, out port))
            {
                Console.Error.WriteLine("not a port: " + portText);
                return 2;
            }

            using (var server = GameServer.Start(port, string.IsNullOrEmpty(data) ? "server-data" : data))
            {
                if (!quiet) server.Log = Console.WriteLine;
                var stop = new ManualResetEventSlim();
                using (PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; stop.Set(); }))
                using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.Set(); }))
                {
                    Console.WriteLine("Game server stand-in listening on " + server.BaseUrl + "/ (data: " + server.DataFolder + ")");
                    stop.Wait();
                }
            }
            return 0;
        }
    }
}
