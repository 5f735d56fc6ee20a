/*
 * Checks the map scene: which places are open, entering a tower, and entering places that spend a
 * ticket. Tinted tells a locked place apart by its sprite's material color being other than white.
 * A siege or road is entered only with the matching ticket held; entering spends that ticket and
 * sends the game through LoadingScreen.
 */
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MapTests
    {
        static bool Tinted(Play play, string place) { return play.Get<SpriteRenderer>(place + "Sprite").material.color != Color.white; }

        [Fact]
        public void FreshPlayerEntersTheFirstTowerOnly()
        {
            using (var play = new Play())
            {
                play.Register();
                play.Open("MapButton");
                Assert.False(Tinted(play, "Torre1"));
                // The one open tower also blinks.
                Assert.True(play.Get<SpriteBlink>("Torre1Sprite").enabled);
                foreach (var locked in new[] { "Torre2", "Torre5", "Asedio1", "CaminoSp0" }) Assert.True(Tinted(play, locked));
                play.Run("tap Torre2");
                // Tapping a locked place opens no panel.
                Assert.DoesNotContain("Torre2Panel", play.Show());
                play.Run("tap Torre1", "wait 1");
                Assert.Contains("animator Torre1Panel: Show", play.Show());
                Assert.True(Vector3.Distance(new Vector3(12.39f, 22.7f, -12.39f), Camera.main.transform.position) < 0.2f);
                // The host refuses to click a control that is not shown and answers with this line
                // instead.
                Assert.Equal("EnterTorre2 is not shown\n", play.Run("click EnterTorre2"));
                play.Run("click EnterTorre1", "wait 1", "click Continue", "wait 1");
                Assert.Equal("TowerScene", play.Scene);
                Assert.Equal("Matemáticas", Player.singleton.towerTopic);
                // Entering Torre1 records tower 1 as the last played and sets its topic.
                Assert.Equal(1, Player.singleton.inGameStats.lastTowerPlayed);
            }
        }

        [Fact]
        public void SavedPlacesComeBackAndTicketsAreSpentOnlyWhenHeld()
        {
            using (var play = new Play())
            {
                play.Register();
                // After saving towers with 5 and roads with 9 and restarting, Torre5, Asedio1 and
                // CaminoSp1 must be open while Asedio2 stays locked.
                Player.singleton.inGameStats.SaveUnlockedTowers(5);
                Player.singleton.inGameStats.SaveUnlockedRoads(9);
                play.Restart();
                play.Run("wait 5");
                play.Open("MapButton");
                Assert.False(Tinted(play, "Torre5") || Tinted(play, "Asedio1") || Tinted(play, "CaminoSp1"));
                Assert.True(Tinted(play, "Asedio2"));

                play.Run("tap Asedio1", "click EnterAsedio1");
                // Without a ticket the siege is not entered and the map stays.
                Assert.Equal("MapScene", play.Scene);
                Player.singleton.inGameStats.AddItemsToPlayer(5, "Ticket5", 1);
                Player.singleton.inGameStats.AddItemsToPlayer(6, "Ticket6", 1);
                play.Run("wait 2");
                Assert.Equal(1, play.Held("Ticket5"));
                // With a Ticket5 held, the siege loads through LoadingScreen, records siege 6 and
                // spends the ticket.
                play.Run("tap Asedio1", "click EnterAsedio1", "wait 2");
                Assert.Equal("LoadingScreen", play.Scene);
                Assert.Equal("SiegeScene", AsyncLoader.sceneToLoad);
                Assert.Equal(6, Player.singleton.inGameStats.lastSiegePlayer);
                Assert.Equal(0, play.Held("Ticket5"));

                play.Restart();
                play.Run("wait 5");
                play.Open("MapButton");
                play.Run("tap CaminoSp1", "click EnterCaminoSp1", "wait 2");
                // CaminoSp1 is road index 9, and entering it spends the Ticket6.
                Assert.Equal("AdmissionScene", AsyncLoader.sceneToLoad);
                Assert.Equal(9, Player.singleton.inGameStats.lastRoadPlayer);
                Assert.Equal(0, play.Held("Ticket6"));
            }
        }
    }
}
