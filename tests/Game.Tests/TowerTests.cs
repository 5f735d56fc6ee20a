/*
 * Xunit tests that play the towers through a Play session. Enter opens the map, taps and enters a
 * place, passes the loading screen and waits for the first question. Question reads the shown
 * statement, and Option finds that statement in TriviaControl.iPreguntas to name the right answer
 * button or a wrong one. Answer clicks one option per flag and waits for the next question. The
 * tests check floor summaries, rewards saved on the server, power-ups, unlocking the next tower,
 * returning to the map for an empty topic, and how question images are sized.
 */
using System.Linq;
using Example;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TowerTests
    {
        static void Enter(Play play, string place)
        {
            play.Open("MapButton");
            play.Run("tap " + place, "click Enter" + place, "wait 1", "click Continue", "wait 4");
        }

        static string Question(Play play) { return play.Get<TextMeshProUGUI>("QuestionText").text; }

        static string Option(Play play, bool right)
        {
            // answer is 1-based: an answer of 3 gives a = 2, so the right option is "AnswerC" and
            // the wrong one is (2 + 1) % 4 = 3, "AnswerD"; an answer of 4 wraps the wrong option
            // to "AnswerA". First throws if no question has the shown statement.
            int a = TriviaControl.singleton.iPreguntas.First(q => q.statement == Question(play)).answer - 1;
            return "Answer" + "ABCD"[right ? a : (a + 1) % 4];
        }

        static void Answer(Play play, params bool[] rights)
        {
            // The 2.2-second wait must pass before the next flag, because Option reads whichever
            // question is on screen.
            foreach (bool right in rights) play.Run("click " + Option(play, right), "wait 2.2");
        }

        [Fact]
        public void FloorsScoreRewardAndRise()
        {
            using (var play = new Play())
            {
                play.Register();
                Enter(play, "Torre1");
                Assert.Equal("Matemáticas", TriviaControl.singleton.iPreguntas.First(q => q.statement == Question(play)).topic.name);
                Assert.Contains("text FiftyFiftyCount: 2", play.Show());
                // Three right answers, then two wrong ones, make 3 of 5, the 60% checked in the
                // summary.
                Answer(play, true, true, true);
                string right = Option(play, true);
                // After a wrong click, the right button is expected to change to the
                // correct-answer sprite within 1.1 seconds.
                play.Run("click " + Option(play, false), "wait 1.1");
                Assert.Equal("respuesta-correcta", play.Get<Image>(right).sprite.name);
                play.Run("wait 1.1");
                Answer(play, false);
                play.Run("wait 3");
                string shown = play.Show();
                foreach (var s in new[] { "Piso: 1\n", "Porcentaje de aciertos: 60%", "Tiempo promedio de respuesta: ", "MessageText: Puedes subir", "ExpText: 150", "CoinsText: 90", "button NextFloor\n" })
                    Assert.Contains(s, shown);
                // The totals shown must match both the server's record and the institution's
                // experience.
                Assert.Equal((150, 90), (play.OnServer().experience, play.OnServer().coins));
                Assert.Equal(150, Player.singleton.institution.instExperience);

                // No answers are given for 75 seconds, so floor 2 times out with 0%, coins stay at
                // 90 and NextFloor is greyed.
                play.Run("click NextFloor", "wait 75");
                Assert.NotNull(Host.Find("TowerFloor(Clone)"));
                shown = play.Show();
                foreach (var s in new[] { "Piso: 2\n", "Porcentaje de aciertos: 0%", "MessageText: No puedes subir", "ExpText: 339", "CoinsText: 90", "button NextFloor (greyed)" })
                    Assert.Contains(s, shown);
                // Repeating the floor must restart the timer and stay on floor 2.
                play.Run("click RepeatFloor");
                Assert.True(play.Get<MultipleSelection>("QuestionCanvas").isTimeOn);
                Assert.Equal(2, play.Get<MultipleSelection>("QuestionCanvas").currentFloor);
            }
        }

        [Fact]
        public void PowerUpsWorkOncePerQuestionAndAPerfectLastFloorUnlocksTheNextTower()
        {
            using (var play = new Play())
            {
                play.Register();
                Enter(play, "Torre1");
                play.Run("click FiftyFifty");
                // Fifty-fifty must grey exactly two buttons and never the right one; a second
                // click on it only reports that it is greyed.
                var greyed = "ABCD".Where(c => !play.Get<Button>("Answer" + c).interactable).Select(c => "Answer" + c).ToArray();
                Assert.Equal(2, greyed.Length);
                Assert.DoesNotContain(Option(play, true), greyed);
                Assert.Equal("FiftyFifty is greyed\n", play.Run("click FiftyFifty"));
                Answer(play, true);
                string frozen = Question(play);
                // After 4 seconds the sand is still frozen; 1.1 seconds later it clears, the timer
                // runs again and the same question is still shown.
                play.Run("click CongelaTiempo", "wait 4");
                Assert.True(play.Get<Image>("FrozenSand").enabled);
                play.Run("wait 1.1");
                Assert.False(play.Get<Image>("FrozenSand").enabled);
                Assert.True(play.Get<MultipleSelection>("QuestionCanvas").isTimeOn);
                Assert.Equal(frozen, Question(play));
                Answer(play, true);
                string right = Option(play, true);
                play.Run("click VerRespuesta");
                // Substring(6) strips "Answer", leaving the letter that names the animator bool
                // set by the reveal.
                Assert.True(play.Get<Animator>("Answers").GetBool(right.Substring(6)));
                play.Run("wait 2.2");
                string skipped = Question(play);
                play.Run("click CambiaPregunta", "wait 2.2");
                Assert.NotEqual(skipped, Question(play));
                // At this point each of the first four item names must be held exactly once.
                foreach (var item in Host.ItemNames.Take(4)) Assert.Equal(1, play.Held(item));
                Answer(play, true, true);
                play.Run("wait 10");
                Assert.Contains("Porcentaje de aciertos: 100%", play.Show());
                // Floors 2 to 7 are each cleared with five right answers, ending on the final
                // floor, which unlocks the next tower.
                for (int floor = 2; floor <= 7; floor++)
                {
                    play.Run("click NextFloor");
                    Answer(play, true, true, true, true, true);
                    play.Run("wait 10");
                }
                Assert.Contains("MessageText: Piso final", play.Show());
                Assert.Contains("text ItemText: Nueva Torre", play.Show());
                Assert.Equal(1, PlayerPrefs.GetInt("unlockedTowers"));
                play.Run("click LeaveTower", "wait 1", "click Continue", "wait 1");
                // The unlocked tower's sprite on the map must be white.
                Assert.Equal(Color.white, play.Get<SpriteRenderer>("Torre2Sprite").material.color);
            }
        }

        [Fact]
        public void ImagesFitTheirPanelAndAnEmptyTopicGoesBackToTheMap()
        {
            using (var play = new Play())
            {
                play.Register();
                // Place index 3 is unlocked so Torre4 can be entered; Torre1 is then given the
                // "Arte" topic, which must send play back to the map.
                Player.singleton.inGameStats.unlockedPlaces[3] = true;
                play.Open("MapButton");
                play.Get<SceneCtrl>("Torre1").topicName = "Arte";
                play.Run("tap Torre1", "click EnterTorre1", "wait 1", "click Continue", "wait 4");
                Assert.Equal("MapScene", play.Scene);
                play.Run("tap Torre4", "click EnterTorre4", "wait 1", "click Continue", "wait 4");
                Assert.Equal(4, Player.singleton.inGameStats.lastTowerPlayed);
                const string flag = "¿De qué país es la bandera de la imagen?";
                // Wrong answers continue until the flag question shows, for at most 60 tries;
                // other questions must keep the image button hidden, and a finished floor is
                // repeated.
                for (int i = 0; i < 60 && Question(play) != flag; i++)
                {
                    Assert.False(play.Get<Button>("ImageButton").gameObject.activeSelf);
                    Answer(play, false);
                    if (play.Get<Animator>("QuestionPanel").GetBool("EndFloor")) play.Run("wait 1", "click RepeatFloor");
                }
                play.Run("click ImageButton", "wait 1");
                Assert.Contains("button CloseImage", play.Show());
                var image = play.Get<RectTransform>("QuestionImage");
                // Each image gets its own panel size: 300 by 150 for the flag, then 100 by 200 and
                // 200 by 200 for the two loaded files.
                Assert.Equal(new Vector2(300, 150), image.sizeDelta);
                QuestionImageControl.singleton.ChangeImage(new Pimages { name = "torre.png", image_dir = "images" });
                play.Run("wait 1");
                Assert.Equal(new Vector2(100, 200), image.sizeDelta);
                QuestionImageControl.singleton.ChangeImage(new Pimages { name = "escudo.png", image_dir = "images" });
                play.Run("wait 1");
                Assert.Equal(new Vector2(200, 200), image.sizeDelta);
            }
        }
    }
}
