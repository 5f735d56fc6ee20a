using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Example;
using TriviaServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>One player's game: the server stand-in on a free port, the host booted against it, and a
    /// persistentDataPath of its own.</summary>
    public sealed class Play : IDisposable
    {
        public readonly GameServer Server;
        public readonly string Url, DataPath;

        public Play(bool boot = true)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Server = new GameServer(port) { Log = TextWriter.Null };
            Server.Start();
            Url = "http://127.0.0.1:" + port;
            DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
            UnityEngine.Debug.quiet = true;
            if (boot) Restart();
        }

        /// <summary>Starts the program again on the same saved data.</summary>
        public void Restart() { Host.Boot(Url); Run("wait 2"); }

        /// <summary>Runs the commands one after another; returns what they printed.</summary>
        public string Run(params string[] commands) { return string.Concat(commands.Select(Host.Run)); }

        public string Show() { return Host.Show(); }

        public string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

        /// <summary>Registers through the log-in scene and waits until the main menu has the first items.</summary>
        public void Register(string user = "ana", string password = "secreta", string institution = "Liceo Antioqueño")
        {
            Run("click ClickRegisterButton", "wait 2", "click InstitutionField", "click " + institution,
                "type UserField " + user, "type PassField " + password, "click RegisterButton", "wait 20");
            Assert.Equal("StartScene", Scene);
        }

        /// <summary>Opens a scene the way the menu does: through the loading screen and its tap.</summary>
        public void Open(string button)
        {
            Run("click " + button, "wait 1", "click Continue", "wait 1");
        }

        public T Get<T>(string name) where T : Component { return Host.Find(name).GetComponent<T>(); }

        /// <summary>Calls a service of the server stand-in directly, as a form; returns its reply.</summary>
        public string Ask(string service, params (string name, string value)[] form)
        {
            using (var http = new HttpClient())
            {
                var content = new FormUrlEncodedContent(form.Select(f => new KeyValuePair<string, string>(f.name, f.value)));
                return http.PostAsync(Url + "/" + service, content).Result.Content.ReadAsStringAsync().Result;
            }
        }

        /// <summary>What the server holds of the logged-in player's item.</summary>
        public int Held(string item)
        {
            var u = TriviaControl.singleton.iPlayer.user;
            string reply = Ask("items/listar", ("user", u.user), ("key", u.key), ("token", Host.Token));
            return JsonUtility.FromJson<JsonObject<Pitem[]>>(reply).response.First(i => i.name == item).amount;
        }

        /// <summary>The logged-in player's record on the server.</summary>
        public Pplayer OnServer()
        {
            string user = TriviaControl.singleton.iPlayer.user.user;
            return JsonUtility.FromJson<JsonObject<Pplayer[]>>(Ask("top/jugadores", ("count", "0"))).response.First(p => p.user.user == user);
        }

        public void Dispose()
        {
            Engine.Reset();
            Server.Stop();
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }
    }
}
