/*
 * Each fact registers a new player, drives the menu with host commands, and reads the outcome from
 * Show, scene objects, PlayerPrefs or the server's copy of the player. Opened catches the links
 * the game opens. Restarts check what is kept between sessions.
 */
using System.Collections.Generic;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The main menu's jobs: messages, tutorial, inventory counts, e-mail, options, music.</summary>
    public class MenuTests
    {
        /// <summary>
        /// Each call adds a new handler to Application.urlOpened, so the caller removes it with -=
        /// urls.Add once done.
        /// </summary>
        static List<string> Opened()
        {
            var urls = new List<string>();
            Application.urlOpened += urls.Add;
            return urls;
        }

        [Fact]
        public void MessagesPageAndOpenTheirLinkAfterYes()
        {
            using (var play = new Play())
            {
                play.Register();
                var urls = Opened();
                play.Run("wait 8");
                // Once the messages load, the first page shows and Anterior is greyed because no
                // page comes before it.
                Assert.Contains("text MensajeText: Bienvenido a la trivia.", play.Show());
                Assert.Contains("button Anterior (greyed)", play.Show());
                // Declining opens nothing; only the Yes after the second Acceder opens the first
                // message's link.
                play.Run("click Acceder", "click No", "click Acceder", "click Yes", "wait 0.1");
                play.Run("click Siguiente");
                // The second message is the last, so Siguiente is greyed.
                Assert.Contains("button Siguiente (greyed)", play.Show());
                play.Run("click Acceder", "click Yes", "wait 0.1");
                // The two links arrive in order: the first message's link, then the market link
                // from Settings.
                Assert.Equal(new[] { "https://example.org/trivia/novedades", Host.Settings.urlMarket }, urls);
                Application.urlOpened -= urls.Add;
            }
        }

        [Fact]
        public void VersionMessageNotNewerThanTheGameIsLeftOut()
        {
            using (var play = new Play())
            {
                play.Register();
                // With the version raised to 9.9 before the fetch, the Version message is left out
                // and one message remains; the version is set back afterwards.
                Application.version = "9.9";
                TriviaControl.singleton.Messages();
                play.Run("wait 5");
                Application.version = "1.0";
                Assert.DoesNotContain(TriviaControl.singleton.iMessages, m => m.subject == "Version");
                Assert.Single(TriviaControl.singleton.iMessages);
            }
        }

        [Fact]
        public void TutorialRunsOnTapsOnceUntilReset()
        {
            using (var play = new Play())
            {
                play.Register();
                Assert.Contains("TutorialText: Bienvenido a la trivia.", play.Show());
                // Two clicks move from the first text to the second and two more to the third; one
                // more click then closes the tutorial.
                play.Run("click TutorialNext", "click TutorialNext");
                Assert.Contains("TutorialText: Sube torres respondiendo preguntas.", play.Show());
                play.Run("click TutorialNext", "click TutorialNext");
                Assert.Contains("TutorialText: Conquista castillos y recorre caminos.", play.Show());
                play.Run("click TutorialNext", "wait 6");
                Assert.Null(Host.Find("Tutorial"));
                play.Restart();
                play.Run("wait 5");
                // Once finished, the tutorial stays closed after a restart.
                Assert.Null(Host.Find("Tutorial"));
                // TutorialReset brings the tutorial back on the next return to the main menu.
                play.Run("click TutorialReset", "click MainMenuButton", "wait 1", "click Continue", "wait 3");
                Assert.Contains("animator Tutorial: Show", play.Show());
            }
        }

        [Fact]
        public void InventoryCountsComeFromTheServersList()
        {
            using (var play = new Play())
            {
                play.Register();
                play.Restart();
                play.Run("wait 8");
                string shown = play.Show();
                // After a restart the counts come from the server's list: 2 for each of the four
                // helpers, 0 for Ticket5, and Error for Trofeo.
                foreach (var count in new[] { "Count5050: 2", "CountVerRespuesta: 2", "CountCongelaTiempo: 2", "CountCambiaPregunta: 2", "CountTicket5: 0", "CountTrofeo: Error" })
                    Assert.Contains("text " + count, shown);
            }
        }

        [Theory]
        [InlineData("ana@correo.com", "Correo actualizado: ana@correo.com")]
        [InlineData("ana.maria-2@mail.edu.co", "Correo actualizado: ana.maria-2@mail.edu.co")]
        [InlineData("ana@correo", "Debes ingresar un correo electrónico válido.")]
        [InlineData("ana correo.com", "Debes ingresar un correo electrónico válido.")]
        public void EmailIsStoredOnlyWhenValid(string email, string message)
        {
            using (var play = new Play())
            {
                play.Register();
                play.Run("type EmailField " + email, "click EmailButton", "wait 3");
                // By these cases, an address needs an @, a dotted domain and no space; dots,
                // hyphens and digits before the @ are accepted.
                Assert.Contains("ErrorText: " + message, play.Show());
            }
        }

        [Fact]
        public void OptionsSetTheVolumeShowCreditsAndLogOff()
        {
            using (var play = new Play())
            {
                // Before registering, LogOffButton is greyed.
                Assert.Contains("button LogOffButton (greyed)", play.Show());
                play.Register();
                Assert.DoesNotContain("button MainMenuButton (greyed)", play.Show());
                play.Run("slide VolumeSlider 0");
                // Moving the slider to 0 sets the mixer's Volume to -70 dB.
                Assert.True(Host.Mixer.GetFloat("Volume", out float db) && db == -70f);
                play.Run("slide VolumeSlider 0.5", "click CreditsButton");
                Assert.Contains("animator OptionsPanel: Credits", play.Show());
                play.Run("click CloseCredits");
                Assert.DoesNotContain("animator OptionsPanel", play.Show());
                var urls = Opened();
                play.Run("click WebButton");
                Application.urlOpened -= urls.Add;
                // WebButton opens exactly one link.
                Assert.Single(urls);
                play.Restart();
                // The slider value of 0.5 is restored after the restart.
                Assert.Equal(0.5f, play.Get<UnityEngine.UI.Slider>("VolumeSlider").value);
                play.Run("wait 5", "click LogOffButton", "wait 3");
                Assert.Equal("LoginScene", play.Scene);
                // Logging off clears the saved user.
                Assert.Equal("", PlayerPrefs.GetString("usuario"));
                play.Run("type UserField ana", "type PassField secreta", "click LoginButton", "wait 5");
                Assert.Equal("StartScene", play.Scene);
                play.Run("click QuitButton");
                // QuitButton asks the host to quit, which Host.Quit records.
                Assert.True(Host.Quit);
            }
        }

        [Fact]
        public void EachScenesTrackPlaysAfterAChange()
        {
            using (var play = new Play())
            {
                play.Register();
                var music = play.Get<AudioSource>("Music");
                // Each scene plays its own clip: the menu track first, then the map track once the
                // map opens.
                Assert.Equal("musica-menu", music.clip.name);
                play.Open("MapButton");
                Assert.Equal("musica-mapa", music.clip.name);
                Assert.True(music.isPlaying);
            }
        }

        [Fact]
        public void AvatarAndLegendReachTheServerInTheirPlaces()
        {
            using (var play = new Play())
            {
                play.Register();
                TriviaControl.singleton.UpdateUserAvatar("2", "Sabio");
                play.Run("wait 3");
                // The first argument lands in avatar and the second in leyenda.
                Assert.Equal(("2", "Sabio"), (ControlDB.singleton.player.avatar, ControlDB.singleton.player.leyenda));
            }
        }
    }
}
