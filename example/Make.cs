// Small builders the scenes and prefabs use: objects, UI elements, buttons wired as a scene's
// persistent listeners, blank placeholder art, silent clips.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Make
    {
        /// <summary>A 3D object, placed locally under the parent.</summary>
        public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
        {
            var g = new GameObject(name);
            if (parent != null) g.transform.SetParent(parent, false);
            g.transform.localPosition = new Vector3(x, y, z);
            return g;
        }

        /// <summary>A UI element (RectTransform) at a local pixel position, of a pixel size.</summary>
        public static GameObject Ui(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100, bool active = true)
        {
            var g = new GameObject(name, typeof(RectTransform));
            if (parent != null) g.transform.SetParent(parent, false);
            g.transform.localPosition = new Vector3(x, y, 0);
            ((RectTransform)g.transform).sizeDelta = new Vector2(w, h);
            g.SetActive(active);
            return g;
        }

        public static Text Label(Transform parent, string name, string text = "", float x = 0, float y = 0)
        {
            var t = Ui(name, parent, x, y, 200, 50).AddComponent<Text>();
            t.text = text;
            t.raycastTarget = false;
            return t;
        }

        public static Image Img(Transform parent, string name, string sprite = "blank", float x = 0, float y = 0, float w = 100, float h = 100, bool active = true)
        {
            var i = Ui(name, parent, x, y, w, h, active).AddComponent<Image>();
            i.sprite = Sprite(sprite);
            return i;
        }

        /// <summary>A button whose tap calls target.method(args), as a scene's persistent listener does.</summary>
        public static Button Btn(Transform parent, string name, UnityEngine.Object target, string method, params object[] args)
        {
            var b = Img(parent, name).gameObject.AddComponent<Button>();
            if (target != null) Host.Listen(b, target, method, args);
            return b;
        }

        public static Sprite Sprite(string name) => Resources.Load<Sprite>("UI/" + name);
        public static Sprite[] Sprites(params string[] names) => Array.ConvertAll(names, Sprite);
        public static GameObject Prefab(string path) => Resources.Load<GameObject>(path);
        public static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

        /// <summary>A particle effect that plays for its duration when it shows.</summary>
        public static ParticleSystem Effect(string name, Transform parent = null, float duration = 1, bool loop = false)
        {
            var p = Obj(name, parent).AddComponent<ParticleSystem>();
            p.duration = duration;
            p.loop = loop;
            return p;
        }
    }
}
