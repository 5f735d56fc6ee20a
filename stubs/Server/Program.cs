// Stand-in for the trivia game's web server: starts GameServer on 127.0.0.1, port 5080 unless the
// first argument gives another, and runs until the process is ended.
using TriviaServer;

int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
var server = new GameServer(port).Start();
Console.WriteLine($"Servidor de la trivia escuchando en {server.Url}/");
await Task.Delay(Timeout.Infinite);
