/*
 * Drives the map camera, the scrolling background, a blinking sprite, the character, the side
 * panel, the notice popup and a service call through Play's text commands, then checks transforms,
 * animator values and shown text. Each test owns a Play in a using block, so Dispose resets the
 * engine and stops the server even after a failed assertion. Most tests register first, which
 * leaves the game in StartScene, and open the map through its button before dragging. Strip gives
 * the sorted x offsets of a SpriteCycle's renderers so their spacing can be checked.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MotionTests
    {
        /// <summary>
        /// Sorted ascending, so xs[0] is the leftmost piece whichever renderer holds it, and
        /// neighbours can be compared by position.
        /// </summary>
        static float[] Strip(SpriteCycle cycle) { return cycle.spriteRenderers.Select(s => s.transform.localPosition.x).OrderBy(x => x).ToArray(); }

        [Fact]
        public void DragMovesTheCameraAndTheStripWrapsWithoutAGap()
        {
            using (var play = new Play())
            {
                play.Register();
                play.Open("MapButton");
                var cam = Camera.main.transform;
                Vector3 start = cam.position;
                // The finger moves +200 x and +100 y. The camera must move -2 on x and -1 on z:
                // against the finger, at 100 pixels per world unit, with screen y mapped to world
                // z.
                play.Run("drag 500 500 700 600");
                Assert.Equal(start + new Vector3(-2, 0, -1), cam.position);

                var cycle = play.Get<SpriteCycle>("MapBackground");
                // The strip sits under the camera, so the loop sets its position directly rather
                // than dragging.
                Assert.Same(cam, cycle.transform.parent);
                // The values include 70, far past one span, and negative ones. Each must still
                // give pieces exactly 10 apart, with the leftmost in [-10, 20].
                foreach (float at in new[] { 70f, -15f, 29.5f, -29f })
                {
                    cycle.position = at;
                    float[] xs = Strip(cycle);
                    // Reading xs[2] needs at least three renderers.
                    Assert.Equal(10f, xs[1] - xs[0], 3);
                    Assert.Equal(10f, xs[2] - xs[1], 3);
                    Assert.InRange(xs[0], -10f, 20f);
                }
            }
        }

        [Fact]
        public void DragPastTheBoundsGlidesBackAndGoToGlidesThenDragsAgain()
        {
            using (var play = new Play())
            {
                play.Register();
                play.Open("MapButton");
                var drag = Camera.main.GetComponent<CameraDrag>();
                Vector3 start = drag.transform.position;
                // The second drag has no horizontal part, so x should stay near the first drag's
                // -2. It may have moved at most 0.5 back toward start when the command returns.
                play.Run("drag 500 500 700 600", "drag 500 500 500 9000");
                Assert.InRange(drag.transform.position.x, start.x - 2f, start.x - 1.5f);
                play.Run("wait 1");
                // One second later the camera must be within 0.2 of its start, not just inside the
                // bounds.
                Assert.InRange(Vector3.Distance(drag.transform.position, start), 0f, 0.2f);

                drag.GoTo(start + new Vector3(3, 0, 4));
                play.Run("wait 1");
                Vector3 at = drag.transform.position;
                Assert.InRange(Vector3.Distance(at, start + new Vector3(3, 0, 4)), 0f, 0.2f);
                play.Run("drag 500 500 600 500");
                // Exact equality shows the earlier glide no longer moves the camera: 100 pixels
                // right gives exactly -1 on x.
                Assert.Equal(at + new Vector3(-1, 0, 0), drag.transform.position);
            }
        }

        [Fact]
        public void BlinkerFadesBlinkQuantityTimesThenStops()
        {
            using (var play = new Play())
            {
                play.Register();
                play.Run("click MapButton", "wait 1", "click Continue");
                var sparkle = play.Get<SpriteBlink>("Destello");
                var sprite = sparkle.GetComponent<SpriteRenderer>();
                int blinks = 0;
                bool faded = false;
                // Fifty samples 0.1 s apart cover 5 s. A blink counts once, on the sample where
                // alpha first drops below 0.6, however many samples it stays faded.
                for (int i = 0; i < 50; i++)
                {
                    play.Run("wait 0.1");
                    bool now = sprite.color.a < 0.6f;
                    if (now && !faded) blinks++;
                    faded = now;
                }
                // All blinkQuantity blinks must finish within those 5 s. The next second must
                // leave the colour unchanged and nearly opaque.
                Assert.Equal(sparkle.blinkQuantity, blinks);
                Color still = sprite.color;
                play.Run("wait 1");
                Assert.Equal(still, sprite.color);
                Assert.True(still.a > 0.9f);
            }
        }

        [Fact]
        public void CharacterTurnsWithTheAxisAndTheControlFollowsItsBone()
        {
            using (var play = new Play())
            {
                play.Register();
                var mascot = Host.Find("Personaje").transform;
                var control = Host.Find("ManoControl").transform;
                play.Run("axis Horizontal -1");
                // Axis -1 faces the character to yaw 180, yet Forward reads 1, not -1.
                Assert.Equal(180f, mascot.eulerAngles.y, 3);
                Assert.Equal(1f, play.Get<Animator>("Personaje").GetFloat("Forward"));
                Assert.Equal(new Vector3(-3.6f, 1.2f, 0), control.position);
                // With the axis released, the facing stays at 180 and Forward falls to 0.
                play.Run("axis Horizontal 0");
                Assert.Equal(180f, mascot.eulerAngles.y, 3);
                Assert.Equal(0f, play.Get<Animator>("Personaje").GetFloat("Forward"));
                play.Run("axis Horizontal 1");
                Assert.Equal(0f, mascot.eulerAngles.y, 3);
                // The control moves from x -3.6 to -2.4 when the character turns. Its rotation
                // copies the Mano bone.
                Assert.Equal(new Vector3(-2.4f, 1.2f, 0), control.position);
                Assert.Equal(Host.Find("Mano").transform.rotation, control.rotation);
            }
        }

        [Fact]
        public void SidePanelOpensOnALeftSwipeAndClosesOnARightOne()
        {
            using (var play = new Play())
            {
                play.Register();
                var anim = play.Get<Animator>("SidePanel");
                // A 40-pixel left swipe, and a 500-pixel one that rises 150, both leave Show
                // false. The same swipe rising 60 opens it.
                play.Run("drag 800 500 760 500", "drag 800 500 300 650");
                Assert.False(anim.GetBool("Show"));
                play.Run("drag 800 500 300 560");
                Assert.True(anim.GetBool("Show"));
                play.Run("drag 300 500 800 500");
                Assert.False(anim.GetBool("Show"));
                // A tap that does not move, away from where the last swipe ended.
                foreach (var phase in new[] { TouchPhase.Began, TouchPhase.Ended })
                {
                    // Touches are set by hand with Began then Ended at one point, one frame each,
                    // so the tap has zero movement.
                    Input.SetTouches(new Touch { position = new Vector2(900, 500), phase = phase });
                    Engine.Frame();
                }
                Assert.False(anim.GetBool("Show"));
                // Back from the map, whose drags look for world objects under the finger.
                play.Open("MapButton");
                play.Run("drag 500 500 700 600");
                play.Open("MainMenuButton");
                play.Run("drag 800 500 300 560");
                // The Animator is fetched again because reopening the main menu loads the scene
                // anew.
                Assert.True(play.Get<Animator>("SidePanel").GetBool("Show"));
            }
        }

        [Fact]
        public void NoticeCountBelowTwoReadsZeroAndThePopupClosesItself()
        {
            using (var play = new Play())
            {
                play.Register();
                Assert.Contains("text AvisosCount: 0", play.Show());
                // The popup must still exist 0.5 s after OK and be gone 0.6 s later.
                play.Run("click AvisoOk", "wait 0.5");
                Assert.NotNull(Host.Find("AvisoPopup"));
                play.Run("wait 0.6");
                Assert.Null(Host.Find("AvisoPopup"));
            }
        }

        [Fact]
        public void CallServiceStoresTheReplyOrLogs404()
        {
            using (var play = new Play())
            {
                var settings = Host.Settings;
                var caller = play.Get<TriviaControl>("TriviaControl");
                settings.CallService("TopJugadores", new[] { "5" }, caller);
                // ocupado is true as soon as CallService returns and false within 0.1 s. The reply
                // is kept under the service's name.
                Assert.True(settings.ocupado);
                play.Run("wait 0.1");
                Assert.False(settings.ocupado);
                Assert.StartsWith("{\"code\":\"200\"", settings.GetService("TopJugadores").respuesta);
                settings.CallService("NoExiste", null, caller);
                // An unknown service sets log to "404" and is not busy right after the call, with
                // no wait.
                Assert.Equal("404", settings.log);
                Assert.False(settings.ocupado);
            }
        }
    }
}
