/*
 * Plays sieges from the map. Siege gives a ticket, then Enter spends it, stores the siege number
 * and loads SiegeScene. Answer reads the shown statement, finds it in iPreguntasFV to learn
 * whether it is true, then clicks the button that makes the reply right or wrong. The tests check
 * both life bars, rewards, which numbers unlock places, the ticket being handed back, and the life
 * bonus after a restart.
 */
using System;
using System.Linq;
using Example;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class SiegeTests
    {
        /// <summary>What the map's enter button does for a place with a ticket: spends it, stores the place's number, opens the scene.</summary>
        internal static void Enter(Play play, int ticketSlot, Action store, string scene)
        {
            Player.singleton.inGameStats.SubstractItemToPlayer(ticketSlot);
            store();
            Player.singleton.GetComponent<SceneCtrl>().ChangeScene(scene);
            play.Run("wait 1", "click Continue", "wait 1");
        }

        static void Siege(Play play, int number)
        {
            // The ticket goes into slot 4, which Enter then spends.
            Player.singleton.inGameStats.AddItemToPlayer(5, "Ticket5");
            play.Run("wait 1");
            Enter(play, 4, () => Player.singleton.inGameStats.UpdateLasSiegePlayer(number), "SiegeScene");
            play.Run("wait 2");
        }

        static string Answer(Play play, bool right, float wait = 12)
        {
            string q = play.Get<TextMeshProUGUI>("QuestionText").text;
            // Questions are matched by statement text; an answer of 1 means true.
            bool truth = TriviaControl.singleton.iPreguntasFV.First(p => p.statement == q).answer == 1;
            return play.Run("click " + (truth == right ? "True" : "False"), "wait " + wait);
        }

        [Fact]
        public void WrongAnswerHitsThePlayerAndSixRightOnesTakeTheFirstCastle()
        {
            using (var play = new Play())
            {
                play.Register();
                Siege(play, 6);
                Assert.Equal(0, play.Held("Ticket5"));
                Assert.Contains("animator QuestionPanel: Show", play.Show());
                Assert.Contains(TriviaControl.singleton.FiltrarPreguntasDifficulty("F/V", 1), p => p.statement == play.Get<TextMeshProUGUI>("QuestionText").text);
                Answer(play, false);
                // One wrong answer leaves the player's bar at 0.8. Five right ones leave the
                // castle at 1/6, so each hit takes a sixth.
                Assert.Equal(0.8f, play.Get<Image>("PlayerLife").fillAmount, 2);
                for (int i = 0; i < 5; i++) Answer(play, true);
                Assert.Equal(1f / 6, play.Get<Image>("CastleLife").fillAmount, 2);
                Answer(play, true);
                Assert.Equal(0f, play.Get<Image>("CastleLife").fillAmount, 2);
                play.Run("wait 8");
                string shown = play.Show();
                Assert.Contains("text EndText: Victoria", shown);
                Assert.Contains("text RewardText: Monedas <sub>x1000</sub>", shown);
                Assert.Contains("text RewardText: Nuevo Asedio", shown);
                Assert.Contains("text CoinsText: 2000", shown);
                // The server must show the reward: 2000 coins and 20000 experience.
                Assert.Equal(2000, play.OnServer().coins);
                Assert.Equal(20000, play.OnServer().experience);
                Assert.True(Player.singleton.inGameStats.unlockedPlaces[6]);
                play.Run("click ExitButton", "wait 1", "click Continue", "wait 1");
                Assert.Equal("MapScene", play.Scene);
            }
        }

        [Fact]
        public void LateAnswerCountsNotUnlocksOnceNotIntoRoadsTicketBackAndLifeBonus()
        {
            using (var play = new Play())
            {
                play.Register();
                // A stone of 200 settles each exchange at once; a right answer after the time ran out does not hit the castle.
                Siege(play, 6);
                var siege = play.Get<SiegeQuestions>("Siege");
                Assert.Equal(100f, siege.playerLife);
                // A loss of 200 against 100 life ends the siege on one exchange. A right answer
                // given after timeForAnswer still ends in defeat and leaves the castle full.
                siege.lifeLossPerAttack = 200f;
                play.Run("wait " + (siege.timeForAnswer + 0.1f));
                Answer(play, true, 20);
                Assert.Contains("text EndText: Derrota", play.Show());
                Assert.Equal(1f, play.Get<Image>("CastleLife").fillAmount);
                Assert.False(Player.singleton.inGameStats.unlockedPlaces[6]);
                foreach (int n in new[] { 6, 7, 6, 8 })
                {
                    Siege(play, n);
                    play.Get<SiegeQuestions>("Siege").lifeLossPerAttack = 200f;
                    Answer(play, true, 20);
                    Assert.Contains("text EndText: Victoria", play.Show());
                }
                // Four wins on 6, 7, 6 and 8 leave unlockedSieges at 7, and place 8 is not
                // unlocked.
                Assert.Equal(7, PlayerPrefs.GetInt("unlockedSieges"));
                Assert.False(Player.singleton.inGameStats.unlockedPlaces[8]);

                Siege(play, 9);
                Assert.Equal("MapScene", play.Scene);
                // Siege 9 never leaves MapScene, and the spent ticket is back on the server.
                Assert.Equal(1, play.Held("Ticket5"));

                // Logged in again, the institution counts the player's experience and opens Mejores Armaduras.
                play.Restart();
                play.Run("wait 20");
                Assert.True(Player.singleton.inGameStats.unlockedPlaces[7]);
                Siege(play, 6);
                // After the restart, place 7 is open, the player is level 10 and starts a siege
                // with 250 life.
                Assert.Equal(10, Player.singleton.inGameStats.playerLevel);
                Assert.Equal(250f, play.Get<SiegeQuestions>("Siege").playerLife);
            }
        }
    }
}
