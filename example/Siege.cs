/*
 * Builds the siege scene. SiegeCanvas shows the true/false questions, a sand clock, both life bars
 * and the end panel. SiegeQuestions holds the castle's life and the particles and sounds for each
 * side's attack and damage. The castle at x = 8 and the catapult at x = -8 face each other, and
 * the reward popup template sits under the prefab holder.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
    /// <summary>The siege: a true/false battle between the player's catapult and a castle.</summary>
    public static partial class Host
    {
        static partial void SiegeScene()
        {
            var go = Obj("Siege");
            var canvas = go.Add<SiegeCanvas>();
            var siege = go.Add<SiegeQuestions>();
            // The life buff is MejoresArmaduras, the same building the player's institution lists
            // fourth.
            siege.MoreLifeBuff = buildings.MejoresArmaduras;
            // Scaled by the siege's number (6 to 8) in Awake: the first castle has 120 life, six hits.
            siege.castleLife = 20f;
            var exit = go.Add<SceneCtrl>();
            exit.waitSceneName = "MapScene";

            var panel = Obj("QuestionPanel", go);
            canvas.questionAnim = panel.Add<Animator>();
            canvas.questionText = Tmp("QuestionText", panel);
            // The True and False buttons share one Answer method and differ only in the value they
            // pass.
            canvas.trueButton = Btn("True", panel, () => canvas.Answer(true));
            canvas.falseButton = Btn("False", panel, () => canvas.Answer(false));
            canvas.clockUpperSand = Img("UpperSand", panel, Blank("arena"));
            canvas.clockLowerSand = Img("LowerSand", panel, Blank("arena"));
            // The clock starts with all its sand in the upper half.
            canvas.clockLowerSand.fillAmount = 0f;

            var bars = Obj("LifeBars", go);
            canvas.lifeBarAnim = bars.Add<Animator>();
            canvas.castleLifeBar = Img("CastleLife", bars, Blank("vida-castillo"));
            canvas.playerLifeBar = Img("PlayerLife", bars, Blank("vida-jugador"));

            var castle = SpriteObj("Castle", null, new Vector3(8f, 0f, 0f)).gameObject;
            siege.castleAttacks = new[] { Obj("CastleArrows", castle).Add<ParticleSystem>() };
            siege.castleDamaged = Obj("CastleFire", castle).Add<ParticleSystem>();
            siege.castleDamagedSound = castle.Add<AudioSource>();
            siege.castleDamagedSound.clip = Clip("castillo-golpeado");
            var catapult = SpriteObj("Catapult", null, new Vector3(-8f, 0f, 0f)).gameObject;
            siege.playerAttacks = new[] { Obj("CatapultStone", catapult).Add<ParticleSystem>() };
            siege.playerDamaged = Obj("CatapultFire", catapult).Add<ParticleSystem>();
            siege.playerDamagedSound = catapult.Add<AudioSource>();
            siege.playerDamagedSound.clip = Clip("catapulta-golpeada");

            var end = Obj("EndPanel", go);
            canvas.endPanelAnim = end.Add<Animator>();
            canvas.endText = Tmp("EndText", end);
            canvas.exitButton = Btn("ExitButton", end, () => exit.ChangeScene(exit.waitSceneName)).gameObject;
            // The exit button is hidden at the start, inside the end panel.
            canvas.exitButton.SetActive(false);

            canvas.rewardCanvas = RewardPopup(Prefabs(go));
        }

        /// <summary>A reward's popup (ItemsForShowController): its icon, from ItemImageCtrl's list in the order
        /// GetItemSprite and ObjItem index it, and its text.</summary>
        static GameObject RewardPopup(GameObject parent)
        {
            // Seven icons: 0 to 3 in ItemNames's power-up order, then 4 coins, 5 experience and 6
            // catapult. For example, index 4 shows "monedas". Inserting an icon shifts every later
            // index.
            var go = Obj("Reward", parent);
            var show = go.Add<ItemsForShowController>();
            var icons = go.Add<ItemImageCtrl>();
            icons.itemIcons = new List<Sprite>();
            foreach (var icon in new[] { "50-50", "ver-respuesta", "congela-tiempo", "cambia-pregunta", "monedas", "experiencia", "catapulta" })
                icons.itemIcons.Add(Blank(icon));
            show.itemImage = Img("RewardIcon", go);
            show.itemText = Tmp("RewardText", go);
            return go;
        }
    }
}
