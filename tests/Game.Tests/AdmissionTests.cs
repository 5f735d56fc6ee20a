/*
 * Drives the admission road scene through the host. Each run enters with a Ticket6, answers nine
 * questions, each tied to a reading text, by clicking the on-screen answer buttons, and reads the
 * end panel through Show. Road is the shared path; the facts around it check the score shown, the
 * unlock of the next place at 88% but not at 77%, the rewards, the gradual reveal of a question,
 * the return of a disabled answer, and the ticket coming back when a difficulty has no text.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class AdmissionTests
    {
        /// <summary>Enters road n (index 8 + n) with a Ticket6, answers the first wrongAnswers questions wrong and the rest right;
        /// returns what the end panel shows.</summary>
        static string Road(Play play, int n, int wrongAnswers)
        {
            // Entry needs a held Ticket6. The first fact shows it is spent (0 held afterwards),
            // and the last fact shows it coming back when the road has no text.
            Player.singleton.inGameStats.AddItemToPlayer(6, "Ticket6");
            play.Run("wait 1");
            // The last road played is set to n + 8, so road 0 is place index 8 and road 1 is index
            // 9, the place the first road unlocks.
            SiegeTests.Enter(play, 5, () => Player.singleton.inGameStats.UpdateLasRoadPlayer(n + 8), "AdmissionScene");
            play.Run("wait 2.5");
            // When the scene did not open, as for a difficulty with no text, there is nothing to
            // answer, so the caller checks the scene instead.
            if (play.Scene != "AdmissionScene") return "";
            var scroll = play.Get<ScrollRect>("TextScroll");
            // Difficulty is one above the road number: road 0 asks difficulty 1 and road 1 asks
            // difficulty 2.
            int dif = n + 1;
            for (int i = 0; i < 9; i++)
            {
                string text = play.Get<TextMeshProUGUI>("ReadingText").text, question = play.Get<TextMeshProUGUI>("QuestionText").text;
                // The counter uses two digits, so the third question shows 03/09.
                Assert.Contains((i + 1).ToString("00") + "/09", play.Show());
                // Single both finds the question with the shown statement and fails if that
                // statement is missing from this difficulty's pool or appears twice. That is what
                // proves the road asks only its own difficulty.
                var p = TriviaControl.singleton.FiltrarPreguntasDifficulty("admision", dif).Single(q => q.statement == question);
                Assert.Equal(p.text.text, text);
                // answer is one-based: an answer of 3 picks option3, at index 2 of the array.
                string right = new[] { p.option1, p.option2, p.option3, p.option4 }[p.answer - 1];
                var texts = Enumerable.Range(0, 4).Select(k => play.Get<TextMeshProUGUI>("Answer" + "ABCD"[k] + "Text")).ToArray();
                // The right answer may sit in any of the four slots, so it is found by its text;
                // Single also fails if two slots show the same text.
                var rightText = texts.Single(t => t.text == right);
                // The first wrongAnswers questions click the first slot that is not right, and the
                // rest click the right one.
                var clicked = i < wrongAnswers ? texts.First(t => t != rightText) : rightText;
                // Scrolling to the bottom first lets the check below see whether the next question
                // scrolled back up.
                scroll.verticalNormalizedPosition = 0f;
                // The click goes to the label's parent object, which is the answer button.
                play.Run("click " + clicked.transform.parent.gameObject.name);
                // The right answer turns green in every case; only a wrong click also turns the
                // clicked label red.
                Assert.Equal(Color.green, rightText.color);
                if (clicked != rightText) Assert.Equal(Color.red, clicked.color);
                play.Run("wait 1.1");
                // After the next question appears, the scroll is back at the top (1) only when the
                // reading text changed, and it stays at 0 on the same text. The ninth question is
                // skipped because no question follows it.
                if (i < 8) Assert.Equal(play.Get<TextMeshProUGUI>("ReadingText").text == text ? 0f : 1f, scroll.verticalNormalizedPosition);
            }
            play.Run("wait 10");
            return play.Show();
        }

        [Fact]
        public void FirstRoadAsksItsTextsAndEightyPercentUnlocksTheNext()
        {
            using (var play = new Play())
            {
                play.Register();
                int seeAnswer = play.Held("Ver Respuesta");
                // One wrong answer of nine gives 8/9, about 88.9%. The panel shows it as 88%, and
                // it unlocks place 9.
                string end = Road(play, 0, 1);
                play.Run("click AnswerA", "wait 6");
                Assert.Equal(0, play.Held("Ticket6"));
                Assert.Contains("text PercentageText: 88%", end);
                Assert.Matches("text EndTimeText: 00:[0-9]{2}", end);
                Assert.Contains("animator EndPanel: Show", end);
                Assert.Contains("text RewardText: Monedas <sub>x1000</sub>", end);
                Assert.Contains("text RewardText: Ver Respuesta * 4", end);
                Assert.Equal(1000, play.OnServer().coins);
                Assert.Equal(10000, play.OnServer().experience);
                Assert.Equal(seeAnswer + 4, play.Held("Ver Respuesta"));
                Assert.True(Player.singleton.inGameStats.unlockedPlaces[9]);
                // The unlock must still hold after a restart, so it is saved and not only kept in
                // memory.
                play.Restart();
                Assert.True(Player.singleton.inGameStats.unlockedPlaces[9]);
            }
        }

        [Fact]
        public void QuestionIsRevealedAndADisabledAnswerComesBackWhole()
        {
            using (var play = new Play())
            {
                play.Register();
                Player.singleton.inGameStats.AddItemToPlayer(6, "Ticket6");
                play.Run("wait 1");
                SiegeTests.Enter(play, 5, () => Player.singleton.inGameStats.UpdateLasRoadPlayer(8), "AdmissionScene");
                play.Run("wait 2.5");
                var question = play.Get<TextMeshProUGUI>("QuestionText");
                // Shortly after entry only part of the question is visible; six seconds later
                // every character is.
                Assert.True(question.maxVisibleCharacters < question.text.Length);
                play.Run("wait 6");
                Assert.Equal(question.text.Length, question.maxVisibleCharacters);
                var canvas = play.Get<AdmissionCanvas>("Admission");
                // Answer A is disabled by hand. Once B is answered and the next question loads, A
                // must show the default sprite again and accept clicks.
                canvas.MakeUnInteractable(0);
                play.Run("click AnswerB", "wait 1.1");
                Assert.Equal(canvas.defaultAnswer, play.Get<Image>("AnswerA").sprite);
                Assert.True(play.Get<Button>("AnswerA").interactable);
            }
        }

        [Fact]
        public void WholeTextsRoadNumberThresholdsAndTicketBack()
        {
            using (var play = new Play())
            {
                play.Register();
                // cantidadPreguntas from each of cantidadTextos texts, a text of no more questions taken whole.
                foreach (var (each, count) in new[] { (2, 3), (3, 2), (3, 3) })
                {
                    var questions = MSCreator.GiveAdmissionQuestions(null, 1, each, count);
                    // The result is each times count questions: (3, 2) gives 6 questions in two
                    // groups of 3 that share a text.
                    Assert.Equal(each * count, questions.Length);
                    Assert.All(questions.GroupBy(q => q.text), g => Assert.Equal(each, g.Count()));
                }

                // Two wrong answers give 7/9, about 77.8%, shown as 77%, which stays below the
                // unlock.
                Assert.Contains("text PercentageText: 77%", Road(play, 0, 2));
                Assert.False(Player.singleton.inGameStats.unlockedPlaces[9]);
                int seeAnswer = play.Held("Ver Respuesta");
                // The second road (index 9) asks difficulty 2 (Road checks each question against it) and unlocks nothing past it.
                Assert.Contains("text RewardText: Ver Respuesta * 5", Road(play, 1, 0));
                Assert.Equal(seeAnswer + 5, play.Held("Ver Respuesta"));
                // PlayerPrefs' unlockedRoads is still 0 after this road.
                Assert.Equal(0, PlayerPrefs.GetInt("unlockedRoads"));

                // A road of a difficulty the server has no text for gives the ticket back.
                Road(play, 2, 0);
                // Road returned early here because the scene went back to the map; holding 1
                // Ticket6 again is the refund.
                Assert.Equal("MapScene", play.Scene);
                Assert.Equal(1, play.Held("Ticket6"));
            }
        }
    }
}
