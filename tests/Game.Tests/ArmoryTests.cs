/*
 * Checks the armory screen through host commands: buying buildings, crafting helper items against
 * their cool-downs, and claiming free tickets. Armory builds a registered player with a given coin
 * balance and opens the screen. Reopen restarts the game and opens the screen again, so each
 * result is checked once live and once after a restart to prove it was saved.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ArmoryTests
    {
        /// <summary>A new player with the coins a won tower floor gives, in the armory.</summary>
        static Play Armory(int coins)
        {
            // The caller owns the returned Play and disposes of it through its using block.
            var play = new Play();
            play.Register();
            PlayerStatistic.myIstance.AddCoinsToPlayer(coins);
            play.Run("wait 3");
            play.Open("ArmoryButton");
            return play;
        }

        static void Reopen(Play play)
        {
            play.Restart();
            play.Run("wait 6");
            play.Open("ArmoryButton");
        }

        [Fact]
        public void BuyingABuildingTakesItsPriceAndKeepsItBought()
        {
            using (var play = Armory(200))
            {
                play.Run("click ForjaOpen", "click CueroOpen");
                // Opening CueroMenu hides ForjaMenu, so only one menu shows at a time.
                Assert.False(play.Get<Animator>("ForjaMenu").GetBool("Show"));
                Assert.True(play.Get<Animator>("CueroMenu").GetBool("Show"));
                // With 200 coins AjustesBuy is greyed, while CueroBuy can still be clicked.
                Assert.Contains("button AjustesBuy (greyed)", play.Show());
                play.Run("click CueroBuy", "wait 1");
                Assert.Contains("text YesNoText: ¿Estás seguro", play.Show());
                // Declining the confirmation leaves the 200 coins untouched.
                play.Run("click No", "wait 2");
                Assert.Contains("text CoinsText: 200", play.Show());
                play.Run("click CueroBuy", "wait 1", "click Yes", "wait 5");
                string shown = play.Show();
                // 200 coins down to 50 shows that Cuero costs 150; ForjaBuy is greyed afterwards.
                Assert.Contains("text CoinsText: 50", shown);
                Assert.Contains("button ForjaBuy (greyed)", shown);
                Assert.Equal(1, play.Held("Mesa de Trabajo de Cuero"));

                Reopen(play);
                // After a restart the bought building is listed as an item and the unbought one is
                // not, and its sprite is drawn white.
                Assert.Contains("button CueroItem", play.Show());
                Assert.DoesNotContain("button ForjaItem", play.Show());
                Assert.Equal(Color.white, play.Get<SpriteRenderer>("CueroSprite").color);
                Assert.Contains("text CoinsText: 50", play.Show());
            }
        }

        [Fact]
        public void CraftingAddsOneAndWaitsOutTheCoolDown()
        {
            using (var play = Armory(100))
            {
                play.Run("click Craft5050Button", "wait 1");
                // The confirmation names the price. Two crafts take 100 coins down to 10, so
                // CambiaPregunta costs 60 beside the 30 of 50/50.
                Assert.Contains("cuestan 30 monedas", play.Show());
                play.Run("click Yes", "wait 5", "click ErrorOk", "click CraftCambiaPreguntaButton", "wait 1", "click Yes", "wait 5", "click ErrorOk");
                string shown = play.Show();
                // 50/50 rises from the 2 a new player holds to 3.
                Assert.Contains("text Amount5050: 50/50: 3", shown);
                Assert.Contains("text CoinsText: 10", shown);
                Assert.Contains("button Craft5050Button (greyed)", shown);
                // Each crafted item starts its own cool-down, 03:59 for 50/50 and 01:05:59 for
                // CambiaPregunta, and its craft button stays greyed while the cool-down runs.
                Assert.Contains("text Craft5050Text: 03:59", shown);
                Assert.Contains("text CraftCambiaPreguntaText: 01:05:59", shown);
                Assert.Equal(3, play.Held("50/50"));

                play.Run("click CraftVerRespuestaButton", "wait 1");
                // With only 10 coins the craft asks nothing and adds nothing, so Ver Respuesta
                // stays at 2.
                Assert.DoesNotContain("YesNoText", play.Show());
                Assert.Contains("text AmountVerRespuesta: Ver Respuesta: 2", play.Show());

                Reopen(play);
                // The cool-down and the count are both restored after the restart.
                Assert.Contains("text Craft5050Text: 03:59", play.Show());
                Assert.Contains("text Amount5050: 50/50: 3", play.Show());
            }
        }

        [Fact]
        public void AFreeTicketIsGivenAndTheNextOneWaits()
        {
            using (var play = Armory(0))
            {
                // Each free ticket can be claimed once, after which its text counts down to the
                // next one.
                play.Run("click FreeTicket5Button", "wait 3", "click FreeTicket6Button", "wait 3");
                Assert.Contains("text FreeTicket5Text: Próximo: 23:59", play.Show());
                Assert.Contains("text FreeTicket6Text: Próximo: 02:23:59", play.Show());
                // Slots 4 and 5 of amountOfItems hold one each, matching the held Ticket5 and
                // Ticket6.
                var slots = PlayerStatistic.myIstance.amountOfItems;
                Assert.Equal(new[] { 1, 1 }, new[] { slots[4], slots[5] });
                Assert.Equal(1, play.Held("Ticket5"));
                Assert.Equal(1, play.Held("Ticket6"));

                Reopen(play);
                // After a restart the claimed ticket's button is still greyed and its countdown is
                // restored.
                Assert.Contains("button FreeTicket5Button (greyed)", play.Show());
                Assert.Contains("text FreeTicket5Text: Próximo: 23:59", play.Show());
            }
        }
    }
}
