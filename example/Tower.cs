/*
 * Builds the tower scene: a world camera, TowerCtrl with three segment templates, and the question
 * canvas. There MultipleSelection and CanvasMS handle the answers, power-ups, sand watch and
 * question image. A general canvas holds the floor panel with statistics, three floor buttons and
 * the chest's items. Array orders are paired with other tables: answers A to D with indexes 0 to
 * 3, power-ups with the ItemNames slots, and chest items with the item-panel icons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>The tower: floors of multiple-choice questions of the tower's topic, power-ups, the question image,
    /// the floor panel with its rewards, and the tower that rises one segment a floor.</summary>
    public static partial class Host
    {
        static partial void TowerScene()
        {
            WorldCamera(new Vector3(0f, 5f, -20f));
            var tower = Obj("TowerCtrl");
            tower.tag = "TowerCtrl";
            var towers = tower.Add<TowerCtrl>();
            var prefabs = Prefabs(tower);
            towers.towers = new List<GameObject> { Segment("TowerBase", prefabs), Segment("TowerFloor", prefabs), Segment("TowerTop", prefabs) };
            towers.finishedFloorTexture = new Texture2D(100, 100) { name = "piso-terminado" };

            var canvas = Obj("QuestionCanvas");
            var ms = canvas.Add<MultipleSelection>();
            // CanvasMS is fetched, not added, so it must already be on the canvas once
            // MultipleSelection is added; otherwise cms is null here.
            var cms = canvas.GetComponent<CanvasMS>();
            ms.timeBuffBuilding = buildings.TorreDeLaExperiencia;
            ms.correctAnswerSound = Sound("CorrectSound", prefabs, "correcto");
            ms.wrongAnswerSound = Sound("WrongSound", prefabs, "incorrecto");
            ms.trumpetSound = Sound("TrumpetSound", prefabs, "trompeta");
            ms.explosionParticles = Obj("Explosion", prefabs).Add<ParticleSystem>().gameObject;

            var question = Obj("QuestionPanel", canvas);
            cms.questionAnim = question.Add<Animator>();
            cms.questionText = Tmp("QuestionText", question);
            var answers = Obj("Answers", canvas);
            cms.answersAnim = answers.Add<Animator>();
            cms.pressedAnswer = Blank("respuesta-pulsada");
            cms.correctAnswer = Blank("respuesta-correcta");
            cms.unInteractableAnswer = Blank("respuesta-inactiva");
            cms.possibleAnswersButtons = new Button[4];
            cms.possibleAnswersTexts = new TMPro.TextMeshProUGUI[4];
            for (int i = 0; i < 4; i++)
            {
                // The copy is needed because the for variable is shared by all iterations. Without
                // it, every button would call Response(4) after the loop ends.
                int index = i;
                string name = "Answer" + "ABCD"[i];
                cms.possibleAnswersButtons[i] = Btn(name, answers, () => cms.Response(index));
                cms.possibleAnswersButtons[i].GetComponent<Image>().sprite = Blank("respuesta");
                cms.possibleAnswersTexts[i] = Tmp(name + "Text", cms.possibleAnswersButtons[i].gameObject);
            }
            string[] powerUps = { "FiftyFifty", "VerRespuesta", "CongelaTiempo", "CambiaPregunta" };
            // Paired with powerUps by index and in the same order as ItemNames 0 to 3;
            // CongelaTiempo freezes with 5f.
            UnityEngine.Events.UnityAction[] uses = { ms.FiftyFifty, ms.VisualizeAnswer, () => ms.FreezeTimeToAnswer(5f), ms.SkipQuestion };
            cms.powerUps = new Button[4];
            cms.powerUpsTexts = new TMPro.TextMeshProUGUI[4];
            for (int i = 0; i < 4; i++)
            {
                // uses[i] is read while the loop runs, so here no copy of i is needed.
                cms.powerUps[i] = Btn(powerUps[i], canvas, uses[i]);
                cms.powerUps[i].gameObject.Add<Animator>();
                cms.powerUpsTexts[i] = Tmp(powerUps[i] + "Count", cms.powerUps[i].gameObject);
            }
            cms.upperSandWatch = Img("UpperSand", canvas);
            cms.lowerSandWatch = Img("LowerSand", canvas);
            cms.lowerSandWatch.fillAmount = 0f;
            cms.freezeSandWatch = Img("FrozenSand", canvas);
            // The frozen sand is hidden at the start.
            cms.freezeSandWatch.enabled = false;

            ms.showImage = Btn("ImageButton", canvas, ms.ShowImageUI);
            // The image button starts hidden, and the image panel is sized 300x200 below.
            ms.showImage.gameObject.SetActive(false);
            ms.imageUI = Obj("ImagePanel", canvas, false);
            var images = canvas.Add<QuestionImageControl>();
            images.parentTrans = ms.imageUI.Add<RectTransform>();
            images.parentTrans.sizeDelta = new Vector2(300f, 200f);
            images.imageGameObject = Img("QuestionImage", ms.imageUI).gameObject;
            images.imageGameObject.Add<RectTransform>();
            Btn("CloseImage", ms.imageUI, ms.HideImageUI);

            var general = Obj("GeneralCanvas").Add<GeneralCanvas>();
            ms.generalCanvas = general;
            general.floorPanel = Obj("FloorPanel", general.gameObject);
            var floor = general.floorPanel.Add<FloorCanvas>();
            floor.floorCanvasAnimator = general.floorPanel.Add<Animator>();
            floor.statisticsText = Tmp("StatisticsText", general.floorPanel);
            floor.messageText = Tmp("MessageText", general.floorPanel);
            floor.continueArrow = Img("ContinueArrow", general.floorPanel);
            // A clear color makes the arrow invisible at the start.
            floor.continueArrow.color = Color.clear;
            var leave = general.gameObject.Add<SceneCtrl>();
            leave.waitSceneName = "MapScene";
            floor.floorButtons = new[] { Btn("NextFloor", general.floorPanel, ms.GoToNextFloor), Btn("RepeatFloor", general.floorPanel, ms.RepeatFloor),
                Btn("LeaveTower", general.floorPanel, () => leave.ChangeScene(leave.waitSceneName)) };
            // floorButtons order is NextFloor, RepeatFloor, LeaveTower; NextFloor starts disabled,
            // and LeaveTower goes to MapScene.
            floor.floorButtons[0].interactable = false;
            floor.newTowerSprite = Blank("nueva-torre");
            // The chest: power-ups in their amountOfItems slots, then coins (4) and experience (5).
            var chest = Obj("ChestItems", general.floorPanel);
            string[,] items = { { "50/50", "powerup" }, { "Ver Respuesta", "powerup" }, { "Congela Tiempo", "powerup" }, { "Cambia Pregunta", "powerup" }, { "Monedas", "coin" }, { "Exp", "exp" } };
            floor.possibleItems = new Item[items.GetLength(0)];
            for (int i = 0; i < floor.possibleItems.Length; i++)
            {
                floor.possibleItems[i] = Obj("Chest" + items[i, 0], chest).Add<Item>();
                floor.possibleItems[i].itemName = items[i, 0];
                floor.possibleItems[i].type = items[i, 1];
            }
            var panel = Btn("ItemPanel", Prefabs(general.gameObject));
            // The icons follow the chest order: index 4 is coins for "Monedas" and 5 is experience
            // for "Exp". Unlike the siege's list, this one has no catapult.
            panel.gameObject.Add<ItemImageCtrl>().itemIcons = new List<Sprite> { Blank("50-50"), Blank("ver-respuesta"), Blank("congela-tiempo"), Blank("cambia-pregunta"), Blank("monedas"), Blank("exp") };
            var icon = Img("ItemIcon", panel.gameObject);
            icon.gameObject.Add<ItemImageFinder>();
            // The panel's click calls DestroyParent on the icon's ItemDestroyer, and the icon's
            // parent is the panel.
            panel.onClick.AddPersistentListener(icon.gameObject.Add<ItemDestroyer>().DestroyParent);
            Tmp("ItemText", panel.gameObject);
            floor.itemPanel = panel.gameObject;
            ConnectionIcons(general.gameObject);
        }

        /// <summary>A tower segment: its body, whose texture marks a finished floor, and its glow.</summary>
        static GameObject Segment(string name, GameObject parent)
        {
            var segment = Obj(name, parent);
            Obj(name + "Body", segment).Add<MeshRenderer>();
            // The glow starts playing as soon as the segment template is built.
            Obj(name + "Glow", segment).Add<ParticleSystem>().Play();
            return segment;
        }

        static GameObject Sound(string name, GameObject parent, string clip)
        {
            // The sound object returns the GameObject rather than the AudioSource, which is what
            // MultipleSelection's sound fields are given.
            var source = Obj(name, parent).Add<AudioSource>();
            source.clip = Clip(clip);
            return source.gameObject;
        }
    }
}
