// Stand-in for the trivia game's web server: starts GameServer on 127.0.0.1, port 5080 unless the
// first argument gives another, and runs until the process is ended. The lines "stop" and "start" on
// standard input stop and start listening while the stored users and items stay.
using TriviaServer;

int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
var server = new GameServer(port).Start();
Console.WriteLine($"Servidor de la trivia escuchando en {server.Url}/");
string line;
while ((line = Console.ReadLine()) != null)
{
    if (line == "stop") { server.Stop(); Console.WriteLine("Servidor detenido"); }
    else if (line == "start") { server.Start(); Console.WriteLine($"Servidor escuchando en {server.Url}/"); }
}
await Task.Delay(Timeout.Infinite);
