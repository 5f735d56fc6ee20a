/*
 * Replaces a scene file with helpers that create objects, widgets, placeholder sprites and clips
 * in code. Each helper makes a GameObject with Obj, optionally under a parent, adds its components
 * and returns the main one for the scene to wire. Button, slider and toggle callbacks are added as
 * persistent listeners, so clones of a prefab keep them.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>What a scene file would hold: objects, widgets and placeholders, built in code.</summary>
    public static partial class Host
    {
        /// <summary>The one mixer of the game's audio, shared by the sound manager and the options.</summary>
        public static readonly AudioMixer Mixer = new AudioMixer { name = "Mixer" };

        public static GameObject Obj(string name, GameObject parent = null, bool active = true)
        {
            var go = new GameObject(name);
            // Passing false keeps the child's local transform as it is, instead of changing it to
            // keep the old world position.
            if (parent != null) go.transform.SetParent(parent.transform, false);
            // An object is made inactive only after it is parented, and anything added under it
            // later starts asleep too.
            if (!active) go.SetActive(false);
            return go;
        }

        public static GameObject Obj(string name, Vector3 position, GameObject parent = null)
        {
            var go = Obj(name, parent);
            // The position is set after parenting, so it is a world position whatever the parent
            // is.
            go.transform.position = position;
            return go;
        }

        /// <summary>
        /// A short form of AddComponent, so creation, adding and assignment read as one chain.
        /// </summary>
        public static T Add<T>(this GameObject go) where T : Component { return go.AddComponent<T>(); }

        /// <summary>A holder that stays inactive, so the prefabs under it sleep until they are cloned.</summary>
        public static GameObject Prefabs(GameObject parent = null) { return Obj("Prefabs", parent, false); }

        public static Text Label(string name, GameObject parent, string text = "")
        {
            var t = Obj(name, parent).Add<Text>();
            t.text = text;
            return t;
        }

        public static TextMeshProUGUI Tmp(string name, GameObject parent, string text = "")
        {
            var t = Obj(name, parent).Add<TextMeshProUGUI>();
            t.text = text;
            return t;
        }

        public static Image Img(string name, GameObject parent, Sprite sprite = null)
        {
            var i = Obj(name, parent).Add<Image>();
            i.sprite = sprite;
            return i;
        }

        /// <summary>A button whose click the scene sets (a persistent call, kept by clones).</summary>
        public static Button Btn(string name, GameObject parent, UnityAction onClick = null)
        {
            var go = Obj(name, parent);
            // The Image is added before the Button, so the button's object always has a graphic to
            // show and receive clicks.
            go.Add<Image>();
            var b = go.Add<Button>();
            if (onClick != null) b.onClick.AddPersistentListener(onClick);
            return b;
        }

        public static InputField Field(string name, GameObject parent, string placeholder = "")
        {
            var go = Obj(name, parent);
            go.Add<Image>();
            var f = go.Add<InputField>();
            // The field's text and placeholder are separate legacy Text children, named after the
            // field.
            f.textComponent = Label(name + "Text", go);
            f.placeholder = Label(name + "Placeholder", go, placeholder);
            return f;
        }

        public static TMP_InputField TmpField(string name, GameObject parent)
        {
            var go = Obj(name, parent);
            var f = go.Add<TMP_InputField>();
            // The TMP field gets only a text child and no placeholder.
            f.textComponent = Tmp(name + "Text", go);
            return f;
        }

        public static Slider SliderObj(string name, GameObject parent, UnityAction<float> onChanged = null)
        {
            var s = Obj(name, parent).Add<Slider>();
            // Without a callback the slider is made with no listener.
            if (onChanged != null) s.onValueChanged.AddPersistentListener(onChanged);
            return s;
        }

        public static Toggle ToggleObj(string name, GameObject parent, UnityAction<bool> onChanged = null)
        {
            var t = Obj(name, parent).Add<Toggle>();
            if (onChanged != null) t.onValueChanged.AddPersistentListener(onChanged);
            return t;
        }

        /// <summary>Placeholder art: a blank sprite.</summary>
        public static Sprite Blank(string name, int width = 100, int height = 100) { return Sprite.Blank(name, width, height); }

        public static AudioClip Clip(string name) { return AudioClip.Create(name); }

        public static SpriteRenderer SpriteObj(string name, GameObject parent, Vector3 position)
        {
            var go = Obj(name, position, parent);
            var sr = go.Add<SpriteRenderer>();
            // The placeholder sprite takes the object's name, so its art can be matched to it by
            // name.
            sr.sprite = Blank(name);
            return sr;
        }
    }
}
