/*
 * Runs the game headless: Boot loads the settings, registers one builder per scene and loads the
 * first scene. Run then turns each typed command into input for one frame. Commands find objects
 * by name through Find, or by a button's label when no object has that name. They act on input
 * fields, buttons, toggles and sliders, or they feed pointer and touch input. Show and Inspect
 * print the active scene's widgets or one object's fields. PointerAt is shared state that each
 * dragged world sets while its scene is built and that a scene load resets, and Step reads it to
 * decide what a drag touches.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>The host: registers the scenes in build order, loads the first one and turns each typed
    /// command into input for one frame.</summary>
    public static partial class Host
    {
        /// <summary>The settings asset, read from Configuracion.json beside the program.</summary>
        public static ConfigurationFile Settings { get; private set; }
        /// <summary>
        /// This only reads the engine's flag; the quit command raises it through Application.Quit.
        /// </summary>
        public static bool Quit { get { return Engine.QuitRequested; } }
        /// <summary>What the pointer lies on at a screen position, for the scenes with world objects to drag on.</summary>
        public static Func<Vector3, GameObject> PointerAt;

        public static void Boot(string host = null)
        {
            // The invariant culture makes every number parse and print with a dot, whatever the
            // machine's locale.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Engine.Reset();
            Settings = ScriptableObject.CreateInstance<ConfigurationFile>();
            // The settings instance gets its defaults first, and then the JSON overwrites only the
            // fields it names; File.ReadAllText throws if Configuracion.json is missing.
            JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Configuracion.json")), Settings);
            // A host given to Boot wins over the host in the file.
            if (host != null) Settings.host = host;
            // builders[i] is paired with SceneNames[i], so this order must follow the build order
            // of the scene names, and SceneNames may not be longer than this array.
            Action[] builders = { Escena0, LoginScene, StartScene, LoadingScreen, () => MapScene(), () => TowerScene(), () => SiegeScene(),
                () => AdmissionScene(), () => RankingScene(), () => InstitutionScene(), () => ArmoryScene() };
            for (int i = 0; i < SceneNames.Length; i++)
            {
                // These copies give each registered lambda its own builder and name, because a
                // captured loop variable would be shared.
                Action build = builders[i];
                string scene = SceneNames[i];
                // PointerAt is cleared before each build, so a scene without a dragged world
                // doesn't keep the previous scene's pointer; the build then runs, and Decorate
                // runs after it.
                Engine.RegisterScene(scene, () => { PointerAt = null; build(); Decorate(scene); });
            }
            Engine.LoadNow("0Escena");
            // This one frame lets the first scene start before any command runs.
            Engine.Frame();
        }

        static partial void MapScene();
        static partial void TowerScene();
        static partial void SiegeScene();
        static partial void AdmissionScene();
        static partial void RankingScene();
        static partial void InstitutionScene();
        static partial void ArmoryScene();
        /// <summary>The motion and look components a scene holds beside its own objects.</summary>
        static partial void Decorate(string scene);

        /// <summary>Runs one command and then one frame (wait runs the frames of its seconds); returns what it prints.</summary>
        public static string Run(string line)
        {
            // With a count of 2 the verb is split off once, and the rest keeps its inner spaces:
            // "type Name hello world" gives verb type and rest "Name hello world".
            string[] parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            // A blank line does nothing and runs no frame.
            if (parts.Length == 0) return "";
            string verb = parts[0], rest = parts.Length > 1 ? parts[1].Trim() : "";
            string output = "";
            switch (verb)
            {
                case "show": output = Show(); break;
                case "inspect": output = Inspect(rest); break;
                case "quit": Application.Quit(); return "";
                // wait runs its own frames and returns before the shared frame below, so "wait
                // 0.5" adds no extra frame.
                case "wait": Engine.Seconds(float.Parse(rest, CultureInfo.InvariantCulture)); return "";
                case "type": output = Type(rest); break;
                case "click": output = Click(rest); break;
                case "slide": output = Slide(rest); break;
                case "tap": output = Tap(rest); break;
                // Drag has already run its three frames, so it returns before the shared frame.
                case "drag": output = Drag(rest); return output;
                case "axis":
                    var a = rest.Split(' ');
                    // The axis command expects a name and a value: "axis Horizontal 1" sets
                    // Horizontal to 1.
                    Input.SetAxis(a[0], float.Parse(a[1], CultureInfo.InvariantCulture));
                    break;
                default: return "unknown command: " + verb + "\n";
            }
            // A single frame runs after the input is applied, so scripts see it and the output
            // reflects one update.
            Engine.Frame();
            return output;
        }

        /// <summary>An active object of that name, else any live one; else the shown button whose label reads so
        /// (the rows that a script clones all bear the prefab's name).</summary>
        public static GameObject Find(string name)
        {
            // An object with that name is chosen first if it is active, then any live one with
            // that name, even if inactive.
            var all = Engine.AllObjects().Where(g => g.name == name).ToArray();
            return all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault()
                ?? Engine.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.GetComponent<Button>() != null
                    && g.GetComponentsInChildren<TMP_Text>().Any(t => t.text == name) | g.GetComponentsInChildren<Text>().Any(t => t.text == name));
        }

        static string Missing(string name) { return "no object named " + name + "\n"; }

        static string Type(string rest)
        {
            // The first word names the object and the rest is the text, spaces included; "type
            // Name" alone types an empty string.
            string[] p = rest.Split(' ', 2);
            var go = Find(p[0]);
            if (go == null) return Missing(p[0]);
            string text = p.Length > 1 ? p[1] : "";
            var field = go.GetComponent<InputField>();
            var tmp = go.GetComponent<TMP_InputField>();
            // Setting text does not raise onEndEdit, so it is invoked by hand to pass the typed
            // value to listeners. The legacy field is tried before the TMP field.
            if (field != null && field.IsInteractable()) { field.text = text; field.onEndEdit.Invoke(text); }
            else if (tmp != null && tmp.IsInteractable()) { tmp.text = text; tmp.onEndEdit.Invoke(text); }
            else return p[0] + " takes no text\n";
            return "";
        }

        static string Click(string name)
        {
            var go = Find(name);
            if (go == null) return Missing(name);
            // Find can return an inactive object of that name, so a hidden widget is reported
            // instead of being clicked.
            if (!go.activeInHierarchy) return name + " is not shown\n";
            var toggle = go.GetComponent<Toggle>();
            // A toggle flips its state. A greyed toggle is left as it is, and the command still
            // prints nothing.
            if (toggle != null) { if (toggle.IsInteractable()) toggle.isOn = !toggle.isOn; return ""; }
            var button = go.GetComponent<Button>();
            if (button == null) return name + " is not a button\n";
            if (!button.IsInteractable()) return name + " is greyed\n";
            button.onClick.Invoke();
            return "";
        }

        static string Slide(string rest)
        {
            string[] p = rest.Split(' ');
            // A missing object and an object with no Slider both get the same missing message.
            var slider = Find(p[0])?.GetComponent<Slider>();
            if (slider == null) return Missing(p[0]);
            // Slider's value setter clamps to the slider's own min and max, so an out-of-range
            // number lands on the nearest end.
            slider.value = float.Parse(p[1], CultureInfo.InvariantCulture);
            return "";
        }

        /// <summary>A tap on a world object: the pointer lies on it while the button goes down and up.</summary>
        static string Tap(string name)
        {
            var go = Find(name);
            if (go == null) return Missing(name);
            // The pointer object is set directly, so a tap hits the named object with no ray or
            // collider.
            Input.pointerObject = go;
            // The mouse goes to the object's screen point under the main camera, or to the origin
            // if there is no main camera.
            Input.mousePosition = Camera.main != null ? Camera.main.WorldToScreenPoint(go.transform.position) : Vector3.zero;
            Input.PressMouse(0);
            // Press and release are both set before the single frame that Run runs afterwards.
            Input.ReleaseMouse(0);
            return "";
        }

        /// <summary>A finger goes down at the first point, moves to the second and lifts: three frames.</summary>
        static string Drag(string rest)
        {
            // Four numbers give screen points x1 y1 x2 y2. With "drag 0 0 100 50" the touch begins
            // at (0,0), moves to (100,50) with delta (100,50) and ends there with delta zero; the
            // mouse stays down from the first frame to the third.
            float[] v = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            Vector2 from = new Vector2(v[0], v[1]), to = new Vector2(v[2], v[3]);
            Step(from, TouchPhase.Began, Vector2.zero);
            Input.PressMouse(0);
            Engine.Frame();
            Step(to, TouchPhase.Moved, to - from);
            Engine.Frame();
            Step(to, TouchPhase.Ended, Vector2.zero);
            Input.ReleaseMouse(0);
            Engine.Frame();
            return "";
        }

        static void Step(Vector2 at, TouchPhase phase, Vector2 delta)
        {
            Input.mousePosition = at;
            // With no dragged world, PointerAt is null and the pointer lies on nothing.
            Input.pointerObject = PointerAt?.Invoke(at);
            Input.SetTouches(new Touch { position = at, phase = phase, deltaPosition = delta });
        }

        /// <summary>The active scene: every active text, input and button (greyed when not interactable) and the animator flags that are on.</summary>
        public static string Show()
        {
            var sb = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
            // Only active root objects are walked.
            foreach (var root in Engine.AllObjects().Where(g => g.transform.parent == null && g.activeInHierarchy)) Show(root.transform, sb);
            return sb.ToString();
        }

        static void Show(Transform t, StringBuilder sb)
        {
            var go = t.gameObject;
            string n = go.name;
            foreach (var c in go.GetComponents<Component>())
            {
                switch (c)
                {
                    // A legacy Text inside an InputField is skipped, because the field's own line
                    // already prints its text.
                    case Text x when x.text.Length > 0 && go.GetComponentInParent<InputField>() == null: sb.Append("  text ").Append(n).Append(": ").Append(x.text).Append('\n'); break;
                    case TMP_Text x when x.text.Length > 0: sb.Append("  text ").Append(n).Append(": ").Append(x.text).Append('\n'); break;
                    // A password field prints one asterisk per character, so "abc" shows as ***.
                    case InputField x: sb.Append("  input ").Append(n).Append(": ").Append(x.contentType == InputField.ContentType.Password ? new string('*', x.text.Length) : x.text).Append(x.IsInteractable() ? "" : " (greyed)").Append('\n'); break;
                    case TMP_InputField x: sb.Append("  input ").Append(n).Append(": ").Append(x.text).Append('\n'); break;
                    case Toggle x: sb.Append("  toggle ").Append(n).Append(x.isOn ? ": on" : ": off").Append(x.IsInteractable() ? "" : " (greyed)").Append('\n'); break;
                    case Slider x: sb.Append("  slider ").Append(n).Append(": ").Append(x.value.ToString("0.##")).Append('\n'); break;
                    case Button x: sb.Append("  button ").Append(n).Append(x.IsInteractable() ? "" : " (greyed)").Append('\n'); break;
                    case Animator x:
                        // Bool parameters are listed when true, and string-valued ones are always
                        // listed.
                        var on = x.parameters.Where(p => p.Value is bool b ? b : p.Value is string).Select(p => p.Key).ToArray();
                        if (on.Length > 0) sb.Append("  animator ").Append(n).Append(": ").Append(string.Join(", ", on)).Append('\n');
                        break;
                }
            }
            // Only active children are followed, so a hidden branch is skipped whole.
            foreach (Transform child in t) if (child.gameObject.activeSelf) Show(child, sb);
        }

        /// <summary>An object's transform and the fields of its components.</summary>
        public static string Inspect(string name)
        {
            var go = Find(name);
            if (go == null) return Missing(name);
            var t = go.transform;
            var sb = new StringBuilder(go.name + (go.activeInHierarchy ? "" : " (inactive)") + " tag " + go.tag + " layer " + go.layer + "\n");
            sb.Append("  position ").Append(t.position).Append(" rotation ").Append(t.eulerAngles).Append(" scale ").Append(t.localScale).Append('\n');
            foreach (var c in go.GetComponents<Component>())
            {
                // The Transform is skipped because the header lines already print it.
                if (c.GetType() == typeof(Transform)) continue;
                sb.Append("  ").Append(c.GetType().Name).Append(c is Behaviour b && !b.enabled ? " (disabled)" : "").Append('\n');
                // The walk climbs the class chain from the component's own type and stops at core
                // library types or UnityEngine.Object. Each level prints only the public instance
                // fields it declares, most derived first.
                for (Type type = c.GetType(); type != null && type.Assembly != typeof(object).Assembly && type != typeof(UnityEngine.Object); type = type.BaseType)
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                        sb.Append("    ").Append(f.Name).Append(" = ").Append(Format(f.GetValue(c))).Append('\n');
                foreach (var p in new[] { "color", "text", "value", "clip", "isPlaying", "material" })
                {
                    var prop = c.GetType().GetProperty(p, BindingFlags.Instance | BindingFlags.Public);
                    // For a renderer, material prints only its colour; any other component with a
                    // material property is skipped.
                    if (prop != null && (p != "material" || c is Renderer)) sb.Append("    ").Append(p).Append(" = ").Append(Format(p == "material" ? ((Renderer)c).material.color : prop.GetValue(c))).Append('\n');
                }
            }
            return sb.ToString();
        }

        static string Format(object v)
        {
            switch (v)
            {
                case null: return "null";
                // A mixer shows its Volume parameter in decibels when it has one.
                case UnityEngine.Audio.AudioMixer m: return m.name + (m.GetFloat("Volume", out float db) ? " (Volume " + db.ToString("0.##") + " dB)" : "");
                // Unity's overloaded == makes a destroyed object compare equal to null, so it
                // prints null instead of a stale name.
                case UnityEngine.Object o: return o == null ? "null" : o.name;
                // Strings are matched before IEnumerable, which would otherwise print them
                // character by character; dictionaries come before lists for the same reason.
                case string s: return "\"" + s + "\"";
                case IDictionary d: return "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => k + ": " + d[k])) + "}";
                case IEnumerable e: return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
                case float f: return f.ToString("0.###");
                case LayerMask m: return m.value.ToString();
                default: return v.ToString();
            }
        }
    }
}
