/*
 * Tests play with the server down. GoOffline stops it and waits until the connection check reports
 * conexion false. Changes made then are expected in PlayerPrefs under off-prefixed keys, and on
 * the server once it is back. Other tests check that CallService clears its busy flag when a
 * request fails, and that a restart without a server can log in from saved data.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class OfflineTests
    {
        /// <summary>Stops the server and lets IdentificarConexion's periodic check notice it.</summary>
        static void GoOffline(Play play)
        {
            play.Server.Stop();
            // conexion is checked only after 61 simulated seconds, the time this helper gives the
            // periodic check to run.
            play.Run("wait 61");
            Assert.False(IdentificarConexion.singleton.conexion);
        }

        [Fact]
        public void PlaysOnOfflineAndSendsTheChangesWhenTheServerReturns()
        {
            using (var play = new Play())
            {
                play.Register();
                PlayerStatistic.myIstance.AddCoinsToPlayer(100);
                play.Run("wait 3");
                play.Open("ArmoryButton");
                Assert.False(Host.Find("Disconnected").activeInHierarchy);
                GoOffline(play);
                Assert.True(Host.Find("Disconnected").activeInHierarchy);

                play.Run("click Craft5050Button", "wait 1", "click Yes", "wait 2", "click ErrorOk");
                PlayerStatistic.myIstance.AddExpToPlayer(40);
                // With the 100 coins added earlier, offCoins reads 70 after the craft. The 40
                // experience goes to offXp, and the crafted item count goes to its own offItem_
                // key.
                Assert.Equal(new[] { "70", "40" }, new[] { PlayerPrefs.GetString("offCoins"), PlayerPrefs.GetString("offXp") });
                Assert.Equal(3, PlayerPrefs.GetInt("offItem_50/50"));
                // Offline, the top-players request shows the no-connection error instead.
                TriviaControl.singleton.GetTopJugadores();
                Assert.Contains("text ErrorText: No puede acceder a esta opción sin conexión a internet", play.Show());
                play.Run("click ErrorOk", "click MainMenuButton", "wait 1", "click Continue", "wait 2");
                Assert.Contains("text Count5050: 3", play.Show());

                play.Server.Start();
                // The 61 s let the check see the server again, and the 20 s let the queued changes
                // reach it. The server then holds 3 of the item and 70 coins with 40 experience.
                play.Run("wait 61", "wait 20");
                Assert.True(IdentificarConexion.singleton.conexion);
                Assert.Equal(3, play.Held("50/50"));
                TriviaControl.singleton.GetTopJugadores();
                play.Run("wait 3");
                var top = TriviaControl.singleton.iTopJugadores[0];
                Assert.Equal(new[] { 70, 40 }, new[] { top.coins, top.experience });
            }
        }

        [Fact]
        public void CallServiceIsNoLongerBusyWhenTheRequestFails()
        {
            using (var play = new Play())
            {
                // The server stops without the offline wait, so conexion is still true and the
                // request itself fails. ocupado must still be false 0.1 s later.
                play.Server.Stop();
                Host.Settings.CallService("TopJugadores", new[] { "5" }, play.Get<TriviaControl>("TriviaControl"));
                play.Run("wait 0.1");
                Assert.False(Host.Settings.ocupado);
            }
        }

        [Fact]
        public void KeepsEditsByIdAndLogsInFromTheSavedReplies()
        {
            using (var play = new Play())
            {
                play.Register();
                GoOffline(play);
                int id = TriviaControl.singleton.iListItem.First(i => i.name == "Ver Respuesta").id;
                // EditItem takes the id as a string, but the offline copy is keyed by the item's
                // name.
                TriviaControl.singleton.EditItem(5, "" + id);
                Assert.Equal(5, PlayerPrefs.GetInt("offItem_Ver Respuesta"));
                Assert.True(TriviaControl.singleton.hayCambiosLocales);
                PlayerStatistic.myIstance.AddCoinsToPlayer(75);
                TriviaControl.singleton.AddItem("Trofeo", "1");

                // Restart boots on the same DataPath, so PlayerPrefs and saved replies survive.
                play.Restart();
                play.Run("type UserField ana", "type PassField secreta", "click LoginButton");
                Assert.Contains("text ErrorText: No hay conexión con el servidor", play.Show());
                play.Run("click ErrorOk", "click ClickRegisterButton");
                Assert.Contains("text ErrorText: No hay conexión con el servidor", play.Show());

                // The buttons show the no-connection error, but calling Login directly loads the
                // saved player. That gives 75 coins, an amount of 5 in slot 1, and question lists
                // that are not empty.
                TriviaControl.singleton.Login("ana", "secreta");
                play.Run("wait 2");
                Assert.Equal(75, TriviaControl.singleton.iPlayer.coins);
                Assert.Equal(5, PlayerStatistic.myIstance.amountOfItems[1]);
                Assert.Equal(5, ControlDB.singleton.listItems.First(i => i.name == "Ver Respuesta").amount);
                Assert.NotEmpty(TriviaControl.singleton.iPreguntas);
                Assert.NotEmpty(TriviaControl.singleton.iPreguntasFV);
            }
        }
    }
}
