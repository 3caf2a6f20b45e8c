// Stand-in for Unity's audio, animation, particle, rendering and camera components (UnityEngine)
// and for the Android activity the scripts reach through AndroidJavaClass. It draws nothing and
// plays no sound: a sound "plays" for its clip's length, a particle system for its duration, an
// animator keeps its flags and sends its clips' end events on time. Only what the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The audio source, animator and particle system advance their own clocks in Tick and react to
    /// Enabled and Disabled, so their playing state changes only as frames pass. The Android
    /// classes log calls and answer on a later frame instead of reaching Java.
    /// </summary>
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        /// <summary>
        /// The channels and stream arguments are dropped, and only the name and the length in
        /// seconds are kept.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute, loop, playOnAwake;
        [NonSerialized] bool playing;
        [NonSerialized] float _time;
        public bool isPlaying => playing;
        public float time { get => _time; set => _time = value; }
        public void Play() { playing = clip != null; _time = 0; }
        public void Stop() { playing = false; _time = 0; }
        internal override void Enabled() { if (playOnAwake) Play(); }
        internal override void Disabled() => playing = false;
        internal override void Tick()
        {
            if (!playing) return;
            _time += Time.unscaledDeltaTime;
            if (_time >= clip.length) { if (loop) _time -= clip.length; else Stop(); }
        }
    }

    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public sealed class Animator : Behaviour
    {
        /// <summary>The events of the clip the animator plays when it starts, sent to its object on time.</summary>
        public List<AnimationEvent> events = new List<AnimationEvent>();
        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] float clock;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        internal override void Enabled() => clock = 0;
        internal override void Tick()
        {
            float before = clock;
            clock += Time.deltaTime;
            foreach (var e in events.Where(e => e.time > before && e.time <= clock).ToList()) gameObject.SendMessage(e.functionName);
        }
    }

    public sealed class ParticleSystem : Component
    {
        public float duration = 1;
        public bool loop, playOnAwake = true;
        [NonSerialized] bool playing, emitting = true;
        [NonSerialized] float elapsed;
        [Obsolete] public bool enableEmission { get => emitting; set => emitting = value; }
        public bool isPlaying => playing;
        public bool isStopped => !playing;
        public void Play(bool withChildren = true) { foreach (var p in Systems(withChildren)) { p.playing = true; p.elapsed = 0; } }
        public void Stop(bool withChildren = true) { foreach (var p in Systems(withChildren)) p.playing = false; }
        public bool IsAlive(bool withChildren = true) => Systems(withChildren).Any(p => p.playing);
        IEnumerable<ParticleSystem> Systems(bool children) => children ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        internal override void Enabled() { if (playOnAwake) { playing = true; elapsed = 0; } }
        internal override void Disabled() => playing = false;
        internal override void Tick()
        {
            if (!playing) return;
            elapsed += Time.deltaTime;
            if (!loop && elapsed >= duration) playing = false;
        }
    }

    public class Material : Object
    {
        public Vector2 mainTextureScale = Vector2.one;
        public Color color = Color.white;
        public Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name + " (Instance)"; mainTextureScale = source.mainTextureScale; color = source.color; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material sharedMaterial;
        [NonSerialized] Material instance;
        public Material material
        {
            get => instance ??= sharedMaterial == null ? new Material("Default-Material (Instance)") : new Material(sharedMaterial);
            set { sharedMaterial = value; instance = null; }
        }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class Mesh : Object
    {
        public Bounds bounds;
        public Mesh() { }
        internal Mesh(Mesh source) { name = source.name + " Instance"; bounds = source.bounds; }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;
        [NonSerialized] Mesh instance;
        public Mesh mesh
        {
            get => instance ??= sharedMesh == null ? new Mesh { name = " Instance" } : new Mesh(sharedMesh);
            set { sharedMesh = value; instance = null; }
        }
    }

    public sealed class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
        /// <summary>The UI canvas faces the camera at the world origin, 100 pixels a world unit.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3((position.x - Screen.width / 2f) / 100, (position.y - Screen.height / 2f) / 100, position.z);
        internal static Vector2 WorldToScreen(Vector3 p) => new Vector2(p.x * 100 + Screen.width / 2f, p.y * 100 + Screen.height / 2f);
    }

    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }

    public sealed class CanvasGroup : Component
    {
        public bool interactable = true, blocksRaycasts = true;
    }

    public class AndroidJavaObject
    {
        internal static readonly List<string> calls = new List<string>();
        internal static bool watched;
        /// <summary>The name of the object that receives the ad replies, as the Android side sends them.</summary>
        internal const string AdReceiver = "UnityAndAD";

        /// <summary>
        /// Unlike Unity, which invokes the Java method, this only records the call as text.
        /// LoadReward also queues, for the next frame, a reply to the AdReceiver object that is
        /// chosen by watched and carries the first argument.
        /// </summary>
        public void Call(string methodName, params object[] args)
        {
            calls.Add(methodName + (args.Length > 0 ? "(" + string.Join(", ", args) + ")" : ""));
            if (methodName == "LoadReward")
                Engine.nextFrame.Add(() => GameObject.Find(AdReceiver)?.SendMessage(watched ? "GetAndMsg" : "GetAndWrongMsg", args[0]));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }
        /// <summary>
        /// Only UnityPlayer.currentActivity yields an object, and any other field gives default
        /// instead of a value read from Java.
        /// </summary>
        public T GetStatic<T>(string fieldName) =>
            className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" ? (T)(object)new AndroidJavaObject() : default;
    }
}
