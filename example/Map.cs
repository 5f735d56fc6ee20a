using UnityEngine;

namespace Example
{
    /// <summary>The map: five towers, three sieges and two roads in the order PlayerStatistic indexes them
    /// (0-4, 5-7, 8-9), each named so that its last digit gives what PlaceCtrl stores; the dragged camera.</summary>
    public static partial class Host
    {
        /// <summary>The project's layers: the drag plane, the world's bounds, the buildings a tap may hit.</summary>
        public const int GroundLayer = 8, BoundsLayer = 9, BuildingLayer = 10;
        public static readonly string[] TowerTopics = { "Matemáticas", "Lenguaje", "Ciencias", "Sociales", "Inglés" };
        /// <summary>The map's world on XZ: min x, min z, max x, max z.</summary>
        static readonly float[] World = { -20f, -30f, 60f, 60f };

        static partial void MapScene()
        {
            DraggedWorld("Main Camera", new Vector3(32.39f, 22.7f, 2.61f), World);

            var ctrl = Obj("PlaceCtrl").Add<PlaceCtrl>();
            ctrl.lockedBuildingC = new Color(0.4f, 0.4f, 0.4f, 1f);
            ctrl.places = new System.Collections.Generic.List<GameObject>();
            for (int i = 0; i < 5; i++)
                ctrl.places.Add(Place("Torre" + (i + 1), new Vector3(10f * i, 0f, 0f), "Torre de " + TowerTopics[i], "Sube pisos respondiendo preguntas de " + TowerTopics[i] + ".", "Sin requisitos", "TowerScene", TowerTopics[i], -1));
            for (int i = 0; i < 3; i++)
                ctrl.places.Add(Place("Asedio" + (i + 1), new Vector3(5f + 15f * i, 0f, 20f), "Asedio " + (i + 1), "Derriba el castillo con preguntas de falso o verdadero.", "Requiere: Ticket5", "SiegeScene", "", 4));
            for (int i = 0; i < 2; i++)
                ctrl.places.Add(Place("CaminoSp" + i, new Vector3(10f + 20f * i, 0f, 40f), "Camino " + (i + 1), "Recorre el camino leyendo textos de admisión.", "Requiere: Ticket6", "AdmissionScene", "", 5));
        }

        /// <summary>The camera of a 3D scene: tagged MainCamera, dragged by CameraDrag.</summary>
        static GameObject WorldCamera(Vector3 position, string name = "Main Camera")
        {
            var cam = Obj(name, position);
            cam.tag = "MainCamera";
            cam.Add<Camera>();
            cam.Add<CameraDrag>().dragSpeed = 1f;
            return cam;
        }

        /// <summary>A dragged world: the camera over the CameraDragPlane, with bounds planes on the world's four
        /// sides (min x, min z, max x, max z); the host's pointer lies on the plane inside them, on the side crossed
        /// outside.</summary>
        static CameraDrag DraggedWorld(string cameraName, Vector3 position, float[] world)
        {
            var drag = WorldCamera(position, cameraName).GetComponent<CameraDrag>();
            drag.dragLayers = 1 | 1 << GroundLayer;
            drag.dragLayersWithoutAll = 1 << GroundLayer;
            drag.outsideLayers = 1 << BoundsLayer;
            drag.returnToPosition = position;
            var ground = Obj("CameraDragPlane", new Vector3((world[0] + world[2]) / 2f, 0f, (world[1] + world[3]) / 2f));
            ground.layer = GroundLayer;
            var bounds = new GameObject[4];
            string[] sides = { "BoundsWest", "BoundsSouth", "BoundsEast", "BoundsNorth" };
            for (int i = 0; i < 4; i++)
            {
                bounds[i] = Obj(sides[i], i % 2 == 0 ? new Vector3(world[i], 0f, ground.transform.position.z) : new Vector3(ground.transform.position.x, 0f, world[i]));
                bounds[i].layer = BoundsLayer;
            }
            PointerAt = screen =>
            {
                Vector3 c = Camera.main.transform.position;
                float x = c.x + screen.x / Physics.PixelsPerUnit, z = c.z + screen.y / Physics.PixelsPerUnit;
                return x < world[0] ? bounds[0] : z < world[1] ? bounds[1] : x > world[2] ? bounds[2] : z > world[3] ? bounds[3] : ground;
            };
            return drag;
        }

        /// <summary>A place: its sprite (blinking once unlocked), its panel, the scene it opens and the ticket it asks for (-1: none).</summary>
        static GameObject Place(string name, Vector3 at, string title, string desc, string requirements, string scene, string topic, int ticket)
        {
            var place = Obj(name, at);
            place.tag = "Building";
            var blink = SpriteObj(name + "Sprite", place, at).gameObject.Add<SpriteBlink>();
            blink.color1 = Color.white;
            blink.color2 = Color.yellow;
            blink.blinkTime = 0.5f;
            blink.blinkQuantity = 3;
            blink.enabled = false;
            var sceneCtrl = place.Add<SceneCtrl>();
            sceneCtrl.waitSceneName = scene;
            sceneCtrl.topicName = topic;
            var tickets = place.Add<TicketCtrl>();
            tickets.needsTicket = ticket >= 0;
            tickets.ticketIndex = ticket;

            var canvas = Obj(name + "Canvas", place).Add<PlaceCanvas>();
            canvas.placePanel = Obj(name + "Panel", canvas.gameObject, false);
            canvas.anim = canvas.placePanel.Add<Animator>();
            canvas.placeTitle = Tmp(name + "Title", canvas.placePanel, title);
            canvas.placeDesc = Tmp(name + "Desc", canvas.placePanel, desc);
            canvas.placeRequirements = Tmp(name + "Requirements", canvas.placePanel, requirements);
            canvas.enterButton = Btn("Enter" + name, canvas.placePanel);
            return place;
        }
    }
}
