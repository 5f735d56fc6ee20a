/*
 * Checks the institution screen, where the institution's experience is summed from its members and
 * its level decides which buildings (passives) unlock. Members are seeded through
 * RankingTests.Member before the player registers. The screen is then read through Show, taps and
 * scene objects, while CalculateInstitutionExp, CalculateInstitutionLevel and SetBuildings are
 * called directly with worked values.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class InstitutionTests
    {
        [Fact]
        public void StatisticsBuildingsHousesAndWindmill()
        {
            using (var play = new Play())
            {
                // bea, carlos and eva share the value 3 and dora has 4. Only the first three count
                // below: 2500 + 4000 + 0 = 6500, and ana, the registered player, is the fourth
                // member and adds nothing.
                RankingTests.Member(play, "bea", 3, 2500);
                RankingTests.Member(play, "carlos", 3, 4000);
                RankingTests.Member(play, "eva", 3, 0);
                RankingTests.Member(play, "dora", 4, 9000);
                play.Register();
                play.Open("InstitutionButton");
                play.Run("wait 2", "tap InstitutionBuilding");
                string shown = play.Show();
                // 6500 is above 6000, so the level shows 4.
                Assert.Contains("text InstName: Liceo Antioqueño\n  text InstExp: 6500\n  text InstLevel: 4\n  text InstPlayers: 4", shown);
                Assert.Contains("text MolinoDeVientoTitle", shown);
                Assert.DoesNotContain("MejoresArmaduras", shown);
                // A locked building is left out of Show and drawn gray, yet it still exists in the
                // scene.
                Assert.Equal(Color.gray, Host.Find("MejoresArmaduras").GetComponent<SpriteRenderer>().color);

                play.Run("tap TorreDeLaExperiencia", "tap EdificioComedal", "wait 1");
                // Tapping a second building hides the first building's canvas.
                Assert.False(play.Get<Animator>("TorreDeLaExperienciaCanvas").GetBool("Show"));
                Assert.True(play.Get<Animator>("EdificioComedalCanvas").GetBool("Show"));
                // The camera moves to the tapped building.
                Assert.True(Vector3.Distance(new Vector3(-8.636f, 12.34f, 2.87f), Camera.main.transform.position) < 0.2f);

                var center = Host.Find("HousesCenter").transform.position;
                // Houses 1 to 3 sit 3 units from the centre and house 4 sits at 6; four members
                // give four houses, so no fifth exists.
                Assert.Equal(new[] { 3f, 3f, 3f, 6f }, new[] { "1", "2", "3", "4" }.Select(h => Mathf.Round(Vector3.Distance(center, Host.Find(h).transform.position))));
                Assert.Null(Host.Find("5"));

                // After the windmill is used, house 4, ana's home, shows experience 5325 at level
                // 8.
                play.Run("click WindMillButton", "wait 1", "tap 4");
                shown = play.Show();
                Assert.Contains("text ExpText: 5325", shown);
                Assert.Contains("text HouseName: Hogar de ana\n  text HouseLevel: Nivel: 8\n  text HouseExp: 5325", shown);
                // The windmill's countdown then reads 11:5x and its button stays greyed.
                Assert.Matches("text MolinoDeVientoTime: 11:5\\d\n", shown);
                Assert.Contains("button WindMillButton (greyed)", shown);

                play.Restart();
                // Twenty seconds after a restart the countdown still reads 11:5x, so the
                // windmill's cool-down is restored.
                play.Run("wait 20");
                play.Open("InstitutionButton");
                Assert.Matches("text MolinoDeVientoTime: 11:5\\d\n", play.Show());
                Assert.Contains("button WindMillButton (greyed)", play.Show());
            }
        }

        [Fact]
        public void BuildingsShowWhatExperienceWonSinceLogInUnlocks()
        {
            using (var play = new Play())
            {
                RankingTests.Member(play, "bea", 3, 2900);
                play.Register();
                // As a siege does: the player's experience only; the scene opens while the
                // institution's players are fetched again.
                Player.singleton.inGameStats.AddExpToPlayer(3200);
                // The new experience reaches the scene only through this refetch: 2900 + 3200 =
                // 6100 unlocks TorreDeLaExperiencia but not MejoresArmaduras.
                TriviaControl.singleton.GetJugadoresPorInstitucion();
                UnityEngine.SceneManagement.SceneManager.LoadScene("InstitutionScene");
                play.Run("wait 8");
                Assert.True(Host.Find("TorreDeLaExperiencia").activeSelf);
                Assert.False(Host.Find("MejoresArmaduras").activeSelf);
            }
        }

        [Fact]
        public void ExperienceWonElsewhereUnlocksAndLevelsByThresholds()
        {
            using (var play = new Play())
            {
                RankingTests.Member(play, "bea", 3, 2900);
                play.Register();
                var institution = Player.singleton.institution;
                // bea's 2900 alone gives level 2 and only the first passive.
                Assert.Equal(new[] { true, false, false, false }, institution.unlockedPassives);
                Assert.Equal(2, institution.instLevel);
                Assert.False(institution.HasPassive(buildings.TorreDeLaExperiencia));

                // As a tower floor does: the player's experience, then the institution's.
                Player.singleton.inGameStats.AddExpToPlayer(3200);
                institution.AddExpToIns(3200);
                play.Run("wait 5");
                // 2900 + 3200 = 6100 is above 6000, so the level is 4, with TorreDeLaExperiencia
                // and MolinoDeViento open.
                Assert.Equal(6100, institution.instExperience);
                Assert.Equal(4, institution.instLevel);
                Assert.True(institution.HasPassive(buildings.TorreDeLaExperiencia));
                Assert.True(institution.HasPassive(buildings.MolinoDeViento));
                Assert.False(institution.HasPassive(buildings.MejoresArmaduras));

                Pplayer Listed(string user, int xp) => new Pplayer { experience = xp, user = new Puser { user = user } };
                // The registered player ana holds 3200. A listing of 100 still counts 3200 (3200 +
                // 2900 = 6100), while a listing of 4000 counts 4000 (4000 + 2900 = 6900), which
                // matches the larger of the two being used.
                Assert.Equal(6100, institution.CalculateInstitutionExp(new[] { Listed("ana", 100), Listed("bea", 2900) }));
                Assert.Equal(6900, institution.CalculateInstitutionExp(new[] { Listed("ana", 4000), Listed("bea", 2900) }));
                // The level follows instExperience even with a null argument. Exactly 1000, 3000
                // and 6000 stay on the lower level: 1000 gives 1, 1001 gives 2, 6000 gives 3 and
                // 6001 gives 4.
                var levels = new[] { 0, 1000, 1001, 3000, 6000, 6001, 50000 }.Select(xp => { institution.instExperience = xp; return institution.CalculateInstitutionLevel(null); });
                Assert.Equal(new[] { 1, 1, 2, 2, 3, 4, 4 }, levels);
                institution.instExperience = 9999;
                // At 9999, SetBuildings opens the first three passives and keeps the fourth
                // locked.
                institution.SetBuildings();
                Assert.Equal(new[] { true, true, true, false }, institution.unlockedPassives);
            }
        }
    }
}
