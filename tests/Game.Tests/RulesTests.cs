/*
 * Checks helpers and components in isolation, without booting the game: option order in
 * GiveQuestions, removal order in Pila, message parsing, level thresholds and RandomizeEasy. Only
 * LevelsFollowTheTable creates GameObjects, so it calls Engine.Reset itself.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Rules of the first commit's code that the jobs rest on.</summary>
    public class RulesTests
    {
        /// <summary>
        /// The answer number picks which option goes first. The rest do not always keep their
        /// order: answer 4 gives d, a, c, b.
        /// </summary>
        [Theory]
        [InlineData(1, "a", "b", "c", "d")]
        [InlineData(2, "b", "a", "c", "d")]
        [InlineData(3, "c", "a", "b", "d")]
        [InlineData(4, "d", "a", "c", "b")]
        public void GiveQuestionsPutsTheRightOptionFirst(int answer, string first, string second, string third, string fourth)
        {
            var q = new Pquestion { statement = "¿?", answer = answer, option1 = "a", option2 = "b", option3 = "c", option4 = "d" };
            var made = MSCreator.GiveQuestions(new[] { q })[0];
            Assert.Equal(new[] { first, second, third, fourth }, made.options);
            Assert.Equal(first, made.answer);
        }

        [Fact]
        public void PilaHandsBackFirstInFirstOutAndSaysWhenEmpty()
        {
            // Desapilar on an empty Pila returns null. Items come back in the order they were
            // added.
            var pila = new Pila();
            Assert.Null(pila.Desapilar());
            Assert.True(pila.vacia);
            pila.Apilar("login", new[] { "ana" });
            pila.Apilar("listItems", new string[0]);
            Assert.False(pila.vacia);
            Assert.Equal("login", pila.Desapilar().nombre);
            Assert.Equal("listItems", pila.Desapilar().nombre);
            Assert.True(pila.vacia);
        }

        [Fact]
        public void MessageRecordSplitsOnDollar()
        {
            // Fields split on '$' in the order id, start, end, subject, message, url.
            var m = new Pmessages("7$2026-01-01$2026-12-31$Version$Nueva versión$1.5");
            Assert.Equal(7, m.id);
            Assert.Equal(("2026-01-01", "2026-12-31", "Version", "Nueva versión", "1.5"), (m.start, m.end, m.subject, m.message, m.url));
        }

        /// <summary>
        /// A threshold is inclusive: 100 and 250 stay at the lower level. 999, past the last entry,
        /// stays at possibleLevels, 3.
        /// </summary>
        [Theory]
        [InlineData(0, 1, 1)]
        [InlineData(100, 1, 1)]
        [InlineData(101, 2, 2)]
        [InlineData(250, 2, 2)]
        [InlineData(999, 3, 3)]
        public void LevelsFollowTheTable(int exp, int playerLevel, int institutionLevel)
        {
            var go = new GameObject("Player");
            var stats = go.AddComponent<PlayerStatistic>();
            stats.expRequiredToLvlUp = new[] { 100, 250, 500 };
            stats.possibleLevels = 3;
            Assert.Equal(playerLevel, stats.CalculatePlayerLevel(exp));
            var institution = go.AddComponent<Institution>();
            institution.expToUnlock = new List<int> { 100, 250, 500 };
            institution.instExperience = exp;
            Assert.Equal(institutionLevel, institution.CalculateInstitutionLevel(new Pplayer[0]));
            Engine.Reset();
        }

        [Fact]
        public void RandomizeEasyKeepsTheAnswerAtItsIndex()
        {
            // Twenty runs because the shuffle is random. The answer must always be followed,
            // cyclically, by x, y and z, so the options are rotated, never reordered.
            for (int i = 0; i < 20; i++)
            {
                var q = new QuestionMS("¿?", "sí", "x", "y", "z");
                q.RandomizeEasy();
                Assert.Equal("sí", q.options[q.answerIndex]);
                Assert.Equal(new[] { "sí", "x", "y", "z" }, new[] { q.options[q.answerIndex], q.options[(q.answerIndex + 1) % 4], q.options[(q.answerIndex + 2) % 4], q.options[(q.answerIndex + 3) % 4] });
            }
        }
    }
}
