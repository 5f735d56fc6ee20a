/*
 * Xunit tests that drive the game through a Play session, each opened in a using block so it is
 * disposed at the end. Play scripts clicks, typing and waits, then the tests check the scene name,
 * the text from Show(), singletons such as TriviaControl and PlayerStatistic, PlayerPrefs and the
 * test server. These checks cover start-up, registration, log-in, recovery, scene changes and the
 * request helper. Singletons and PlayerPrefs are shared static state, so each test sets up the
 * user it needs, usually with Register, rather than relying on another test.
 */
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Start-up, registration, log-in, recovery and scene changes (the start issue's jobs).</summary>
    public class StartTests
    {
        /// <summary>
        /// Both objects must agree: if "Connected" and "Disconnected" are both active, this still
        /// counts as not connected.
        /// </summary>
        static bool Connected() { return Host.Find("Connected").activeInHierarchy && !Host.Find("Disconnected").activeInHierarchy; }

        [Fact]
        public void StartUpChecksTheServerAndOpensLogIn()
        {
            using (var play = new Play())
            {
                play.Run("wait 1");
                Assert.Equal("LoginScene", play.Scene);
                Assert.True(Connected());
                // No user was ever saved: the log-in panel stays.
                var auth = new GameObject("Auth");
                // The chained assignment yields the new GameObject, so panel and userLogin are the
                // same object that LogIn is expected to leave active.
                var panel = auth.AddComponent<Control>().userLogin = new GameObject("UserLogin");
                auth.AddComponent<Login>().LogIn();
                Assert.True(panel.activeSelf);
                // The next avatar glides all the way to the centre.
                play.Run("click ChooseAvatarButton", "click AvatarRight", "wait 5");
                // The wait of 5 lets the glide finish, so the settled padding of -200 is checked
                // rather than a value partway through.
                Assert.Equal(-200, play.Get<UnityEngine.UI.HorizontalLayoutGroup>("AvatarLayout").padding.left);
                // With the server stopped, a restart must still reach the log-in scene, but with
                // the disconnected state shown.
                play.Server.Stop();
                play.Restart();
                play.Run("wait 1");
                Assert.Equal("LoginScene", play.Scene);
                Assert.False(Connected());
            }
        }

        [Fact]
        public void RegisterLogsInAndOpensTheMenu()
        {
            using (var play = new Play())
            {
                // Only the user is typed, so registering fails locally with the required-fields
                // error before any avatar is chosen.
                play.Run("type UserField ana", "click RegisterButton");
                Assert.Contains("ErrorText: Faltan campos que son obligatorios", play.Show());
                // One step right from the first avatar is what the later check that the saved
                // avatar is "1" depends on.
                play.Run("click ChooseAvatarButton", "click AvatarRight", "click AvatarOk");
                play.Register();
                Assert.Contains("text CoinsText: 0", play.Show());
                // A fresh account starts with 0 coins, and TriviaControl must already hold its 10
                // list items once the menu shows.
                Assert.Equal(10, TriviaControl.singleton.iListItem.Length);
                Assert.Equal("1", TriviaControl.singleton.iPlayer.avatar);
            }
        }

        [Fact]
        public void LogInShowsTheServersErrorOrTheMenuAndLogsInAgainAfterARestart()
        {
            using (var play = new Play())
            {
                play.Register();
                // The wait after log-off lets the log-in screen return; the wrong password must
                // show the server's refusal in ErrorText.
                play.Run("click LogOffButton", "wait 3", "type UserField ana", "type PassField mala", "click LoginButton", "wait 5");
                Assert.Contains("ErrorText: Error al intentar iniciar sesión: Usuario o contraseña incorrectos", play.Show());
                play.Run("type PassField secreta", "click LoginButton", "wait 5");
                Assert.Equal("StartScene", play.Scene);
                // The stored "contra" value must differ from the typed password, and after the
                // restart the automatic log-in must leave it unchanged.
                string saved = PlayerPrefs.GetString("contra");
                Assert.NotEqual("secreta", saved);
                play.Restart();
                play.Run("wait 5");
                Assert.Equal("StartScene", play.Scene);
                Assert.Equal(saved, PlayerPrefs.GetString("contra"));
                Assert.Contains("text ExpText: 0", play.Show());
            }
        }

        [Fact]
        public void RecoverShowsTheServersAnswerOrAsksForTheUser()
        {
            using (var play = new Play())
            {
                // With an empty user field the request never leaves the client; the unknown user
                // needs a wait for the server's answer.
                play.Run("click RecoverButton");
                Assert.Contains("ErrorText: Ingresa tu nombre de usuario", play.Show());
                play.Run("type UserField nadie", "click RecoverButton", "wait 3");
                Assert.Contains("ErrorText: El usuario no existe", play.Show());
            }
        }

        [Fact]
        public void MenuGoesThroughTheLoadingScreenWithTheNextTip()
        {
            using (var play = new Play())
            {
                play.Register();
                // Leaving the menu stops on LoadingScreen, which stays there after 3 seconds until
                // Continue is clicked.
                play.Run("click RankingButton", "wait 1");
                Assert.Equal("LoadingScreen", play.Scene);
                string tip = play.Get<TMPro.TextMeshProUGUI>("Tip").text;
                play.Run("wait 3");
                Assert.Equal("LoadingScreen", play.Scene);
                play.Run("click Continue", "wait 1");
                Assert.Equal("RankingScene", play.Scene);
                play.Run("click MainMenuButton", "wait 1");
                // Returning to the menu goes through the loading screen again, and its tip must
                // differ from the one shown before.
                Assert.NotEqual(tip, play.Get<TMPro.TextMeshProUGUI>("Tip").text);
            }
        }

        [Fact]
        public void AfterLogInAThreePartVersionTooFewTextsAndAFailedUpdateAreReadRight()
        {
            using (var play = new Play())
            {
                Application.version = "1.0.2";
                // The finally block restores "1.0" even if Register throws, so later tests do not
                // run with the three-part version.
                try { play.Register(); play.Run("wait 8"); } finally { Application.version = "1.0"; }
                Assert.Contains(TriviaControl.singleton.iMessages, m => m.subject == "Version");
                var texts = TriviaControl.singleton.FiltrarPreguntasDifficulty("admision", 1);
                // The four-argument call, given the count the two-argument call returned, must
                // yield exactly that many texts.
                Assert.Equal(texts.Length, TriviaControl.singleton.FiltrarPreguntasDifficulty("admision", 1, texts.Length, 2).Length);
                // With the server down, adding coins starts an update that fails: bUpdated stays
                // false while the player remains logged in.
                play.Server.Stop();
                PlayerStatistic.myIstance.AddCoinsToPlayer(10);
                play.Run("wait 10");
                Assert.False(TriviaControl.singleton.bUpdated);
                Assert.True(TriviaControl.singleton.bLoged);
            }
        }

        [Fact]
        public void LlamadoDBSendsGetWithoutEmptyValuesAndPostAsAForm()
        {
            using (var play = new Play())
            {
                var log = new StringWriter();
                // Every request the server receives is written to this log, which the last
                // assertion reads.
                play.Server.Log = log;
                var get = new LlamadoDB();
                // The empty middle value tests that GET leaves out empty values; ocupado going
                // false shows the coroutine finished within 0.1 seconds.
                ControlDB.singleton.StartCoroutine(get.GetPosts("ObtenerPreguntasPor", new[] { Host.Token, "", "2" }));
                play.Run("wait 0.1");
                Assert.False(get.ocupado);
                Assert.Equal(18, JsonUtility.FromJson<JsonObject<Pquestion[]>>(get.respuesta).response.Length);
                var post = new LlamadoDB();
                ControlDB.singleton.StartCoroutine(post.GetPosts("Login", new[] { "nadie", "x" }));
                play.Run("wait 0.1");
                // An unknown user is refused with code "400" inside the JSON body, not with an
                // exception.
                var refused = JsonUtility.FromJson<JsonObject<Pplayer>>(post.respuesta);
                Assert.Equal("400", refused.code);
                // Splitting on newlines and dropping empty lines ignores the trailing newline,
                // leaving exactly the two requests in order.
                Assert.Equal(new[] { "GET /preguntas", "POST /login" }, log.ToString().Split('\n').Where(l => l.Length > 0).ToArray());
            }
        }
    }
}
