/*
 * Fills the ranking boards with players made directly through the server's form services. The
 * tests check the order of shown text, the avatars, arrow paging, a refresh after returning, and
 * three error messages. Member creates a user, takes the key from the creation reply with a regex,
 * and uses that key to set experience. InOrder checks that each expected line appears at or after
 * the previous match.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RankingTests
    {
        /// <summary>Another player, registered and given experience through the server's own services.</summary>
        internal static void Member(Play play, string user, int institution, int experience, string avatar = "0")
        {
            string reply = play.Ask("usuarios/crear", ("token", Example.Host.Token), ("user", user), ("password", "x"),
                ("institution", institution.ToString()), ("avatar", avatar), ("leyenda", ""));
            play.Ask("jugadores/actualizar", ("user", user), ("coins", "0"), ("experience", experience.ToString()),
                ("token", Example.Host.Token), ("key", Regex.Match(reply, "\"key\":\"(\\w+)\"").Groups[1].Value));
        }

        static void InOrder(string shown, params string[] lines)
        {
            int at = 0;
            // Each search starts at the previous match's index, not past it. Two identical lines
            // in a row would therefore both match the same place.
            foreach (var line in lines) { at = shown.IndexOf(line, at); Assert.True(at >= 0, line + " missing or out of order in\n" + shown); }
        }

        [Fact]
        public void BoardsFillBestFirstMoveBetweenAndRefreshOnReturn()
        {
            using (var play = new Play())
            {
                Member(play, "bea", 3, 2500, "2");
                Member(play, "dora", 4, 42, "1");
                Member(play, "fer", 1, 1500, "7");
                play.Register();
                play.Open("RankingButton");
                Assert.Contains("text LoadingText: Cargando...", play.Show());
                // The loading text shows right after opening and must be gone after 6 s.
                play.Run("wait 6");
                string shown = play.Show();
                Assert.DoesNotContain("LoadingText", shown);
                // Player scores are padded to four digits (42 → 0042, 0 → 0000). A region's score
                // sums its members: 2500 + 42 = 2542.
                InOrder(shown, "text Title: bea", "text Subtitle: Liceo Antioqueño", "text Score: 2500", "text Title: fer",
                    "text Title: dora", "text Score: 0042", "text Title: ana", "text Score: 0000",
                    "text Title: Liceo Antioqueño", "text Subtitle: VALLE DE ABURRA", "text Score: 2500",
                    "text Title: Institución Educativa San José", "text Subtitle: URABA", "text Score: 1500",
                    "text Title: Valle de Aburrá", "text Score: 2542", "text Title: Urabá", "text Score: 1500", "text Title: ORIENTE");
                var avatars = Example.Host.Find("PlayersList").GetComponentsInChildren<ElementoRanking>().Select(e => e.imgImagen.sprite.name);
                Assert.Equal(new[] { "2", "0", "1", "0" }, avatars);

                var rank = play.Get<Animator>("RankingCanvas");
                // Three right clicks reach Rank 3. Three left clicks stop at 1 rather than 0, so
                // the lower end holds at 1.
                play.Run("click RightArrow", "click RightArrow", "click RightArrow");
                Assert.Equal(3, rank.GetInteger("Rank"));
                play.Run("click LeftArrow", "click LeftArrow", "click LeftArrow");
                Assert.Equal(1, rank.GetInteger("Rank"));

                play.Open("BackButton");
                Assert.Equal("StartScene", play.Scene);
                Member(play, "gil", 3, 3000);
                play.Open("RankingButton");
                play.Run("wait 6");
                // The board is rebuilt on return. The new 3000 goes first, and the institution
                // total becomes 2500 + 3000 = 5500.
                InOrder(play.Show(), "text Title: gil", "text Score: 3000", "text Title: bea", "text Title: Liceo Antioqueño", "text Score: 5500");
            }
        }

        [Fact]
        public void ErrorNoConnectionAndTimeOutMessages()
        {
            using (var play = new Play())
            {
                play.Register();
                // Three cases in turn: the server already seen as down before opening; the server
                // stopped after loading began, giving the load error within 16 s; and ControlDB
                // forced busy, giving the slow-data message within 22 s.
                play.Server.Stop();
                play.Run("wait 61");
                play.Open("RankingButton");
                Assert.Contains("text ErrorText: No puede acceder a esta opción sin conexión a internet", play.Show());

                play.Server.Start();
                play.Open("BackButton");
                play.Run("click ErrorOk", "wait 61", "click RankingButton", "wait 1", "click Continue", "wait 0.1");
                play.Server.Stop();
                play.Run("wait 16");
                Assert.Contains("text ErrorText: Ha habido un error al intentar cargar los datos. Revisa tu conexión a internet.", play.Show());

                play.Server.Start();
                play.Open("BackButton");
                play.Run("click ErrorOk", "wait 61");
                ControlDB.singleton.ocupado = true;
                play.Open("RankingButton");
                play.Run("wait 22");
                Assert.Contains("text ErrorText: Los datos están tardando demasiado en ser cargados. Inténtalo de nuevo dentro de unos minutos.", play.Show());
            }
        }
    }
}
