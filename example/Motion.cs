/*
 * Adds motion and look components to scenes after their own objects exist. Decorate picks a
 * builder by scene name, and only the main menu and the map get one. The menu builder finds the
 * map button by name and adds a mascot, a swipe help panel, a blink and a notice that closes
 * itself. The map builder hangs a parallax strip on the main camera and adds clouds, a windmill, a
 * lake and a sparkle. These builders only set values; timing and movement come from the
 * components.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>The motion and look components: each scene gets them after its own objects are built.</summary>
    public static partial class Host
    {
        static partial void Decorate(string scene)
        {
            // Any other scene name matches no case, so scenes such as TowerScene get nothing here.
            switch (scene)
            {
                case "StartScene": MenuDecorations(); break;
                case "MapScene": MapDecorations(); break;
            }
        }

        /// <summary>The main menu: the mascot, the help side panel, the blinking map button and a notice that closes itself.</summary>
        static void MenuDecorations()
        {
            // The mascot stands at x = -3. The hand bone is its child at local (0.6, 1.2), and a
            // separate root object's Control points at that bone.
            var mascot = Obj("Personaje", new Vector3(-3f, 0f, 0f));
            mascot.Add<Animator>();
            mascot.Add<CharacterMotion>();
            mascot.Add<UnityChan.SpringCollider>().radius = 0.4f;
            var hand = Obj("Mano", mascot).Add<Anima2D.Bone2D>();
            hand.transform.localPosition = new Vector3(0.6f, 1.2f, 0f);
            var control = Obj("ManoControl").Add<Anima2D.Control>();
            control.bone = hand;

            var side = Obj("SidePanel");
            side.Add<Animator>();
            var swipe = side.Add<HelperCanvasScript>();
            // The swipe threshold is squared: 2500 stands for a distance of 50, so a 40-unit drag
            // (1600) stays below it. Vertical travel is capped by maximunMovementY at 100.
            swipe.minimunDistanceSqr = 2500;
            swipe.maximunMovementY = 100;
            Label("SidePanelText", side, "Desliza a la izquierda para ver la ayuda");
            // The notice count starts at "1", with NumberInTextClamp on the same text object.
            Tmp("AvisosCount", side, "1").gameObject.Add<NumberInTextClamp>();

            // MapButton exists only because StartScene built it earlier from "MapScene"; renaming
            // either one breaks this Find.
            var blink = Find("MapButton").Add<ImageBlink>();
            blink.color1 = Color.white;
            blink.color2 = new Color(1f, 0.5f, 0f, 1f);
            blink.blinkTime = 0.5f;
            // Three blinks between white and orange, with a blinkTime of 0.5.
            blink.blinkQuantity = 3;

            var popup = Obj("AvisoPopup");
            Label("AvisoText", popup, "Responde bien todo un piso de la torre para abrir su cofre");
            var icons = popup.Add<ItemCtrl>();
            icons.items = new System.Collections.Generic.List<GameObject> { Img("IconoMonedas", popup, Blank("monedas")).gameObject, Img("IconoExp", popup, Blank("exp")).gameObject };
            var destroyer = popup.Add<ItemDestroyer>();
            var item = popup.Add<Item>();
            item.itemName = "Aviso";
            item.type = "popup";
            // Event 0 is the one AvisoOk fires, and it asks the popup's ItemDestroyer for
            // DestroySelf(1f).
            item.events = new[] { new UnityEvent() };
            item.events[0].AddPersistentListener(() => destroyer.DestroySelf(1f));
            Btn("AvisoOk", popup, () => item.ActivateEvent(0));
            // The close button has its own ItemDestroyer, and pressing it calls DestroyParent from
            // the button's place under the popup, without the OK path's 1f delay.
            var close = Btn("AvisoCerrar", popup).gameObject.Add<ItemDestroyer>();
            close.GetComponent<Button>().onClick.AddPersistentListener(close.DestroyParent);
        }

        /// <summary>The map's looks: a background strip riding on the camera, clouds, a windmill, a lake and a sparkle.</summary>
        static void MapDecorations()
        {
            // If there is no main camera, the strip becomes a root object and the clouds' Follow
            // gets no target.
            var cam = Camera.main;
            var strip = Obj("MapBackground", cam != null ? cam.gameObject : null);
            // Local z = 10 puts the strip ahead of the camera along its forward axis, and as the
            // camera's child it moves with it.
            strip.transform.localPosition = new Vector3(0f, 0f, 10f);
            var cycle = strip.Add<SpriteCycle>();
            // Three 1000x300 hill sprites go into the SpriteCycle's list. The parallax factor
            // below is 0.5 horizontally and 0 vertically.
            for (int i = 0; i < 3; i++)
            {
                var hills = SpriteObj("Colinas" + i, strip, Vector3.zero);
                hills.sprite = Blank("colinas", 1000, 300);
                cycle.spriteRenderers.Add(hills);
            }
            strip.Add<SpriteCycleParallax>().factor = new Vector2(0.5f, 0f);

            var clouds = Obj("Nubes", new Vector3(0f, 8f, 0f));
            clouds.Add<MeshRenderer>();
            // The clouds get a horizontal tilling of 0.02 and follow the camera 2 units below it.
            clouds.Add<TillingMovement>().tilling = new Vector2(0.02f, 0f);
            var follow = clouds.Add<Follow>();
            follow.target = cam != null ? cam.transform : null;
            follow.offset = new Vector3(0f, -2f, 0f);

            var blades = SpriteObj("MolinoAspas", null, new Vector3(-4f, 0f, 6f)).gameObject.Add<RotateLocal>();
            // The blades turn with rotation 90 about the z axis.
            blades.rotation = 90f;
            blades.axis = Vector3.forward;

            var lake = SpriteObj("Lago", null, new Vector3(3f, 0f, -2f)).gameObject.Add<CosaQueTitila>();
            lake.intervalos = 0.05f;
            lake.gradiente = new Gradient();
            // The gradient starts and ends on the same deep blue, with light blue at 0.5, so
            // stepping through it never jumps; alpha stays 1 throughout.
            lake.gradiente.SetKeys(new[] { new GradientColorKey(new Color(0.2f, 0.4f, 0.9f), 0f), new GradientColorKey(new Color(0.5f, 0.8f, 1f), 0.5f), new GradientColorKey(new Color(0.2f, 0.4f, 0.9f), 1f) },
                new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) });

            var sparkle = SpriteObj("Destello", null, new Vector3(1f, 0.5f, 3f)).gameObject.Add<SpriteBlink>();
            sparkle.color1 = Color.white;
            // The sparkle blinks between white and a yellow at alpha 0.2, three times with a
            // blinkTime of 0.5.
            sparkle.color2 = new Color(1f, 0.9f, 0.2f, 0.2f);
            sparkle.blinkTime = 0.5f;
            sparkle.blinkQuantity = 3;
        }
    }
}
