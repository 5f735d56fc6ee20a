/*
 * Builds the institution scene in code: a dragged camera over a square world, a statistics canvas
 * and a controller that finds buildings on the building layer. The controller holds the four
 * unlockable buildings, each with an info panel, and the windmill's panel also gets a passive
 * timer with a greyed button. A house creator gets a house template, kept inactive, which it
 * clones and places in rings around a fixed centre.
 */
using UnityEngine;

namespace Example
{
    /// <summary>The institution: its building and statistics, the four buildings unlocked by experience,
    /// the members' houses in rings and the windmill.</summary>
    public static partial class Host
    {

        static partial void InstitutionScene()
        {
            // The world spans -30 to 30 on both x and z, so the drag plane sits at the origin and
            // the bounds lie 30 away on each side.
            DraggedWorld("InstitutionCamera", new Vector3(0f, 12.34f, -2.13f), new[] { -30f, -30f, 30f, 30f });

            var canvas = Obj("InstitutionCanvas").Add<InstitutionCanvas>();
            // This is a mask with only bit 5 set (value 32).
            canvas.uiLayer = 1 << 5;
            canvas.InstiStatsPanel = Obj("InstStatsPanel", canvas.gameObject);
            canvas.InstiStatsPanel.Add<Animator>();
            canvas.NameText = Tmp("InstName", canvas.InstiStatsPanel);
            canvas.ExpeText = Tmp("InstExp", canvas.InstiStatsPanel);
            canvas.LvlText = Tmp("InstLevel", canvas.InstiStatsPanel);
            canvas.playersText = Tmp("InstPlayers", canvas.InstiStatsPanel);
            Btn("CloseInstStats", canvas.InstiStatsPanel, canvas.HideInstStats);

            var controller = Obj("InstitutionController").Add<InstitutionController>();
            controller.myCanvas = canvas;
            // The controller's mask holds only layer 10 (value 1024), and the institution, the
            // buildings and the houses are all placed on it.
            controller.buildingMask = 1 << BuildingLayer;
            Obj("BuildingCanvasControl").Add<BuildingCanvasControl>();
            var institution = SpriteObj("InstitutionBuilding", null, Vector3.zero).gameObject;
            institution.tag = "Institution";
            institution.layer = BuildingLayer;

            // Row i describes (buildings)i, so the windmill's row must stay at the windmill's
            // place in the enum.
            string[,] info =
            {
                { "Edificio Comedal", "El comedor donde se reúnen los sabios de la institución.", "Sin habilidad pasiva" },
                { "Torre de la Experiencia", "Una torre que guarda el saber de la institución.", "Doble de tiempo para responder en las torres" },
                { "Molino de Viento", "Muele el trigo y reparte experiencia a los sabios.", "5000 de experiencia más el 5% de la institución cada 12 horas" },
                { "Mejores Armaduras", "La herrería forja armaduras para los asedios.", "Vida extra en los asedios: 15 por nivel" },
            };
            // Each building stands at one corner, 10 units to each side and 5 forward or back.
            Vector3[] spots = { new Vector3(-10, 0, 5), new Vector3(10, 0, 5), new Vector3(-10, 0, -5), new Vector3(10, 0, -5) };
            // buildings[i] and buildingSprites[i] always hold the same object, because both are
            // added in one step.
            controller.buildings = new System.Collections.Generic.List<GameObject>();
            controller.buildingSprites = new System.Collections.Generic.List<SpriteRenderer>();
            for (int i = 0; i < 4; i++)
            {
                // Each object takes the name of its enum value, and its child objects build their
                // names from it.
                string name = ((buildings)i).ToString();
                var sprite = SpriteObj(name, null, spots[i]);
                sprite.gameObject.tag = "Building";
                sprite.gameObject.layer = BuildingLayer;
                controller.buildings.Add(sprite.gameObject);
                controller.buildingSprites.Add(sprite);
                var panel = Obj(name + "Canvas", sprite.gameObject).Add<BuildingCanvas>();
                panel.anim = panel.gameObject.Add<Animator>();
                panel.buildingTitle = Tmp(name + "Title", panel.gameObject, info[i, 0]);
                panel.buildingDesc = Tmp(name + "Description", panel.gameObject, info[i, 1]);
                panel.buildingAbility = Tmp(name + "Ability", panel.gameObject, info[i, 2]);
                panel.buildingIcon = Img(name + "Icon", panel.gameObject, Blank(name));
                panel.buildingRemTime = Tmp(name + "Time", panel.gameObject);
                Btn("Close" + name, panel.gameObject, panel.HideBuildingInfo);
                // Only the windmill gets a passive; every other building stops here.
                if ((buildings)i != buildings.MolinoDeViento) continue;
                var windmill = panel.gameObject.Add<WindMillPassive>();
                // The 12 hours match the ability text in the windmill's row.
                windmill.hours = 12;
                // The passive's countdown is written into the panel's time text.
                windmill.myText = panel.buildingRemTime;
                windmill.ticketButton = Btn("WindMillButton", panel.gameObject);
                // The windmill button starts greyed out.
                windmill.ticketButton.interactable = false;
            }

            var creator = Obj("PlayerHouseCreator").Add<PlayerHouseCreator>();
            creator.fixedPositioner = Obj("HousesCenter", new Vector3(0, 0, -20));
            creator.houseRadius = 6f;
            creator.initialRadius = 3f;
            creator.augmentedRadius = 3f;
            creator.timeBetweenInstantiations = 0.2f;
            // The house sits under an inactive Prefabs holder, so the template stays asleep while
            // the creator clones it.
            var house = SpriteObj("House", Prefabs(creator.gameObject), Vector3.zero).gameObject;
            house.tag = "House";
            house.layer = BuildingLayer;
            house.Add<Animator>();
            var home = house.Add<HouseCanvas>();
            home.canvas = Obj("HouseInfo", house);
            // The assignment returns the new Animator, so the BuildingCanvas and its animator sit
            // on the same HouseInfo object.
            home.canvas.Add<BuildingCanvas>().anim = home.canvas.Add<Animator>();
            home.houseName = Tmp("HouseName", home.canvas);
            home.playerTitle = Tmp("HouseTitle", home.canvas);
            home.playerLevel = Tmp("HouseLevel", home.canvas);
            home.playerExp = Tmp("HouseExp", home.canvas);
            home.playerDescription = Tmp("HouseDescription", home.canvas);
            creator.house = house;
        }
    }
}
