// Stand-in for Unity's global services (UnityEngine, UnityEngine.SceneManagement,
// UnityEngine.SocialPlatforms): Time, Input, Screen, Application, PlayerPrefs (kept in a file under
// persistentDataPath), Resources (text files beside the game's assembly, prefabs the host
// registers, blank "UI/..." sprites), SceneManager (scenes the host registers), and Host, the
// part that the program loading the game drives (not a Unity API). Only what the scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    /// <summary>
    /// The members' numeric values differ from Unity's KeyCode, which uses character codes (Escape
    /// is 27, A is 97), so casts between ints and keys do not match.
    /// </summary>
    public enum KeyCode { None, Escape, Space, Return, Backspace, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
        public int fingerId;
    }

    public static class Input
    {
        internal static bool held, down, up;
        internal static Vector2 pos = new Vector2(540, 600), delta;
        internal static TouchPhase phase;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static bool multiTouchEnabled = true;
        public static bool backButtonLeavesApp;

        public static Vector3 mousePosition => pos;
        /// <summary>
        /// Only button 0 is simulated here, so the right and middle buttons always read false,
        /// unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        /// <summary>
        /// A held or just-released pointer counts as one touch here, so mouse input also shows up
        /// as touches; Unity reports touches only from a touch screen.
        /// </summary>
        public static int touchCount => held || up ? 1 : 0;
        public static Touch GetTouch(int index) =>
            index < touchCount ? new Touch { position = pos, deltaPosition = delta, phase = phase } : throw new ArgumentException("Index out of bounds.");
        public static bool anyKey => held || keys.Count > 0;
        public static bool anyKeyDown => down || keys.Count > 0;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        internal static void EndFrame()
        {
            down = up = false;
            keys.Clear();
            delta = Vector2.zero;
            if (held) phase = TouchPhase.Stationary;
        }
        internal static void Reset() { held = down = up = false; keys.Clear(); pos = new Vector2(540, 600); delta = Vector2.zero; multiTouchEnabled = true; backButtonLeavesApp = false; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed in portrait here; Unity reports the real screen or window.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = Path.Combine(Directory.GetCurrentDirectory(), "save");
        public static string dataPath { get; internal set; } = Path.Combine(Directory.GetCurrentDirectory(), "save", "Assets");
        public static bool runInBackground;
        public static int targetFrameRate;
        public static bool quitting { get; internal set; }
        /// <summary>
        /// Only sets the flag and sends OnApplicationQuit, and the process keeps running
        /// (Host.Frames stops on the flag); Unity closes the player.
        /// </summary>
        public static void Quit()
        {
            if (quitting) return;
            quitting = true;
            Engine.Broadcast("OnApplicationQuit");
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                try { prefs = JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)); }
                catch (Exception) { prefs = null; }
                return prefs ??= new Dictionary<string, string>();
            }
        }
        internal static void Reload() => prefs = null;
        /// <summary>
        /// Every set writes the file at once; Unity keeps changes in memory until Save or quit.
        /// </summary>
        static void Set(string key, string value) { Prefs[key] = value; Save(); }
        static string Get(string key, char type) => Prefs.TryGetValue(key, out var v) && v[0] == type ? v.Substring(2) : null;

        public static void SetInt(string key, int value) => Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "s:" + value);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, 'f') is string s ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Prefs));
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Sprite : Object { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
        internal int scene;
    }

    public static class Resources
    {
        internal static Func<string, GameObject> resolver;
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        internal static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out var o)) return o;
            Object found = null;
            var file = Directory.Exists(Path.GetDirectoryName(Path.Combine(Folder, path)))
                ? Directory.GetFiles(Path.GetDirectoryName(Path.Combine(Folder, path)), Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file != null) found = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            else if (path.StartsWith("UI/")) found = new Sprite { name = path.Substring(3) };
            else if (resolver != null)
            {
                Engine.building++;
                int from = Engine.objects.Count;
                try { found = resolver(path); }
                finally { Engine.building--; }
                if (found is GameObject g)
                {
                    g.isPrefab = true;
                    foreach (var x in Engine.objects.Skip(from).ToList()) Engine.objects.Remove(x);
                }
            }
            if (found != null) loaded[path] = found;
            return found;
        }
        public static T Load<T>(string path) where T : Object => Load(path) as T;
        /// <summary>
        /// Frees nothing and is already done when returned.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
        internal static void Reset() => loaded.Clear();
    }

    /// <summary>The part of the engine the program that loads the game drives. Not a Unity API.</summary>
    public static class Host
    {
        /// <summary>Everything the game logged (exceptions in scripts included), as Unity's console would show it.</summary>
        public static List<string> Logs => Engine.Logs;
        /// <summary>Only a test may set this: the ad stand-in then reports every ad as watched.</summary>
        public static bool AdWatched { get => AndroidJavaObject.watched; set => AndroidJavaObject.watched = value; }
        /// <summary>The analytics and ad calls that reached the Android activity stand-in.</summary>
        public static List<string> AndroidCalls => AndroidJavaObject.calls;

        public static void Reset(string persistentDataPath)
        {
            Engine.Clear();
            SceneManager.scenes.Clear();
            SceneManager.Reset();
            Resources.Reset();
            Resources.resolver = null;
            Input.Reset();
            Engine.Logs.Clear();
            AndroidJavaObject.calls.Clear();
            AndroidJavaObject.watched = false;
            Time.timeScale = 1; Time.time = 0; Time.deltaTime = 0; Time.frameCount = 0;
            Physics.gravity = new Vector3(0, -9.81f, 0);
            Physics.Reset();
            Application.quitting = false;
            Application.persistentDataPath = persistentDataPath;
            Application.dataPath = Path.Combine(persistentDataPath, "Assets");
            Directory.CreateDirectory(persistentDataPath);
            PlayerPrefs.Reload();
        }

        public static void AddScene(string name, Action build) => SceneManager.scenes.Add((name, build));
        public static void SetPrefabs(Func<string, GameObject> resolver) => Resources.resolver = resolver;
        public static void Start() => SceneManager.Load(0);
        public static void Frames(int n) { for (int i = 0; i < n && !Application.quitting; i++) Engine.RunFrame(); }

        public static void Hold() { Input.held = Input.down = true; Input.phase = TouchPhase.Began; }
        public static void Release() { if (!Input.held) return; Input.held = false; Input.up = true; Input.phase = TouchPhase.Ended; }
        public static void PointerAt(float x, float y)
        {
            var p = new Vector2(x, y);
            Input.delta = p - Input.pos; Input.pos = p;
            if (Input.held && Input.phase != TouchPhase.Began) Input.phase = TouchPhase.Moved;
        }
        public static void Key(KeyCode key) => Input.keys.Add(key);
        public static void Focus(bool focus) => Engine.Broadcast("OnApplicationFocus", focus);
        public static void Pause(bool pause) => Engine.Broadcast("OnApplicationPause", pause);

        /// <summary>A tap on a button: its onClick runs only while it is active and interactable, as the event system does.</summary>
        public static bool Click(GameObject go)
        {
            var b = go ? go.GetComponent<Button>() : null;
            if (b == null || !b.IsInteractable()) return false;
            b.onClick.Invoke();
            return true;
        }

        /// <summary>A drag by an offset on the object and every drag handler on it.</summary>
        public static void Drag(GameObject go, float dx, float dy, GameObject dropOn = null)
        {
            var data = new PointerEventData { position = Camera.WorldToScreen(go.transform.position), pointerDrag = go };
            Input.pos = data.position;
            Guard(go.GetComponents<IBeginDragHandler>(), h => h.OnBeginDrag(data));
            data.delta = new Vector2(dx, dy);
            data.position = dropOn ? Camera.WorldToScreen(dropOn.transform.position) : data.position + data.delta;
            Input.pos = data.position;
            Guard(go.GetComponents<IDragHandler>(), h => h.OnDrag(data));
            data.pointerEnter = dropOn;
            Guard(go.GetComponents<IEndDragHandler>(), h => h.OnEndDrag(data));
        }

        static void Guard<T>(T[] handlers, Action<T> call)
        {
            foreach (var h in handlers)
                try { call(h); }
                catch (Exception e) { Engine.Log("Exception in " + h.GetType().Name + ": " + e); }
        }

        /// <summary>A drag of one object onto another: the drop sees the target under the finger.</summary>
        public static void Drop(GameObject dragged, GameObject target) => Drag(dragged, 0, 0, target);

        /// <summary>Wires a button's click to a method by name with fixed arguments, as a scene's persistent listener does.</summary>
        public static void Listen(Button button, Object target, string method, params object[] args) => button.onClick.AddPersistent(target, method, args);

        /// <summary>An object by path: a scene object's name, then child names or indexes split by '/'.</summary>
        public static GameObject Find(string path)
        {
            var parts = path.Split('/');
            var roots = Engine.SceneObjects().Where(g => g.name == parts[0]).OrderBy(g => g.activeInHierarchy ? 0 : 1);
            foreach (var root in roots)
            {
                Transform t = root.transform;
                foreach (var p in parts.Skip(1))
                {
                    if (t == null) break;
                    t = int.TryParse(p, out int i) ? (i >= 0 && i < t.childCount ? t.GetChild(i) : null) : t.Find(p);
                }
                if (t != null) return t.gameObject;
            }
            return null;
        }

        /// <summary>Every active object of the active scene (DontDestroyOnLoad ones included), in creation order.</summary>
        public static IEnumerable<GameObject> Objects() => Engine.SceneObjects().Where(g => g.activeInHierarchy);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static int active = -1, pending = -1;
        static AsyncOperation async;

        public static Scene GetActiveScene() => new Scene { name = active >= 0 ? scenes[active].name : "", buildIndex = active };
        public static void LoadScene(string name) => pending = Index(name);
        public static void LoadScene(int index) => pending = index;
        public static AsyncOperation LoadSceneAsync(int index) => async = new AsyncOperation { allowSceneActivation = true, scene = index };
        public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(Index(name));
        /// <summary>
        /// An unknown name throws here; Unity logs an error and loads nothing.
        /// </summary>
        static int Index(string name) => scenes.FindIndex(s => s.name == name) is int i && i >= 0 ? i : throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");

        internal static void EndOfFrame()
        {
            if (pending >= 0) { int p = pending; pending = -1; async = null; Load(p); }
            else if (async != null && async.allowSceneActivation) { var a = async; async = null; Load(a.scene); a.isDone = true; }
        }

        internal static void Load(int index)
        {
            Engine.Unload();
            active = index;
            Engine.Build(scenes[index].build);
        }

        internal static void Reset() { active = pending = -1; async = null; }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform { }
}
