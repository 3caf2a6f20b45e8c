// Stand-in for the Unity engine's own loop (not a Unity API): the life cycle of scripts (Awake,
// OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, called by name as Unity
// does, private methods included), coroutines, Invoke, deferred Destroy, Instantiate with its
// references re-pointed into the copy, scenes and prefabs. Host is the part the program that
// loads the game (the example, the tests) drives: it draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs the frame loop for the GameObjects and components it registers. Each RunFrame advances
    /// the clock one fixed step, scaled by Time.timeScale, and then runs, in order: pending starts,
    /// fixed steps, Update, Invoke timers, coroutines, LateUpdate and any destroys that are due.
    /// </summary>
    internal static class Engine
    {
        internal class Timer { public string method; public float at, repeat; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> all = new List<Component>();
        static readonly HashSet<Component> awoken = new HashSet<Component>(), started = new HashSet<Component>(), on = new HashSet<Component>();
        static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        internal static readonly List<Action> nextFrame = new List<Action>();
        internal static int building, frame;
        static int created;

        internal static readonly List<string> Logs = new List<string>();
        internal static void Log(string line) => Logs.Add(line);

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed && !g.isPrefab).ToList();

        internal static void Register(GameObject g) { g.order = created++; objects.Add(g); }

        internal static void Added(Component c)
        {
            all.Add(c);
            if (building == 0) Refresh(c);
        }

        // ---- life cycle ----
        internal static MethodInfo Method(Type t, string name, int args)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
                if (m != null) return m;
            }
            return null;
        }

        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Find(Type t, string name, bool withArg)
        {
            if (!cache.TryGetValue((t, name + withArg), out var m))
                cache[(t, name + withArg)] = m = Method(t, name, withArg ? 1 : 0) ?? (withArg ? Method(t, name, 0) : null);
            return m;
        }

        internal static void Call(Component c, string name, object arg = null, bool withArg = false)
        {
            if (!(c is MonoBehaviour)) return;
            var m = Find(c.GetType(), name, withArg);
            if (m == null) return;
            try { m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Log("Exception in " + c.GetType().Name + "." + name + ": " + e.InnerException); }
        }

        internal static void Send(GameObject g, string method, object value)
        {
            if (!g.activeInHierarchy) return;
            foreach (var c in g.components.Where(c => !c.destroyed).ToList()) Call(c, method, value, true);
        }

        internal static void Refresh(Component c)
        {
            if (c.destroyed || building > 0) return;
            var go = c.gameObject;
            if (!go.activeInHierarchy) { TurnOff(c); return; }
            if (awoken.Add(c)) { Call(c, "Awake"); c.Awake(); }
            bool want = !(c is Behaviour b) || b.enabled;
            if (want && on.Add(c)) { Call(c, "OnEnable"); c.Enabled(); }
            if (!want) TurnOff(c);
        }

        static void TurnOff(Component c)
        {
            if (!on.Remove(c)) return;
            Call(c, "OnDisable");
            c.Disabled();
            if (c is MonoBehaviour mb && !c.gameObject.activeInHierarchy) mb.routines.Clear();
        }

        internal static void RefreshTree(GameObject g)
        {
            if (building > 0) return;
            foreach (var t in g.transform.Subtree().ToList())
                foreach (var c in t.gameObject.components.ToList()) Refresh(c);
        }

        internal static void SetActive(GameObject g, bool value)
        {
            if (g.active == value) return;
            g.active = value;
            RefreshTree(g);
        }

        internal static void EnabledChanged(Behaviour b) => Refresh(b);
        internal static void HierarchyChanged(GameObject g, bool wasActive) { if (wasActive != g.activeInHierarchy) RefreshTree(g); }

        internal static void Broadcast(string name, object arg = null)
        {
            foreach (var c in all.Where(c => on.Contains(c)).ToList()) if (!c.destroyed) Call(c, name, arg, arg != null);
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, float t) { if (obj) doomed.Add((obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                foreach (var t in g.transform.Subtree().Reverse().ToList())
                {
                    foreach (var c in t.gameObject.components.ToList()) Kill(c);
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                g.transform._parent?.children.Remove(g.transform);
                g.transform._parent = null;
            }
            else if (obj is Component c) { Kill(c); c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void Kill(Component c)
        {
            if (c.destroyed) return;
            TurnOff(c);
            if (awoken.Contains(c)) Call(c, "OnDestroy");
            c.destroyed = true;
            all.Remove(c); awoken.Remove(c); started.Remove(c);
        }

        internal static void KeepOnLoad(Object target)
        {
            var g = target is Component c ? c.gameObject : target as GameObject;
            if (g) g.transform.root.gameObject.keep = true;
        }

        // ---- instantiate ----
        internal static Object Instantiate(Object original, Transform parent)
        {
            var src = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>();
            building++;
            GameObject copy;
            try { copy = Clone(src.transform, map); }
            finally { building--; }
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            copy.name = src.name + "(Clone)";
            if (parent != null) { copy.transform._parent = parent; parent.children.Add(copy.transform); }
            else if (!src.isPrefab) { copy.transform.localPosition = src.transform.position; copy.transform.localRotation = src.transform.rotation; }
            RefreshTree(copy);
            return original is Component ? (Object)map[original] : copy;
        }

        static GameObject Clone(Transform t, Dictionary<object, object> map)
        {
            var g = t.gameObject;
            var copy = new GameObject(g.name, t is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]) { tag = g.tag, layer = g.layer };
            copy.active = g.active;
            var ct = copy.transform;
            ct.localPosition = t.localPosition; ct.localRotation = t.localRotation; ct.localScale = t.localScale;
            if (t is RectTransform r) ((RectTransform)ct).sizeDelta = r.sizeDelta;
            map[g] = copy; map[t] = ct;
            foreach (var c in g.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(cc);
                all.Add(cc);
                map[c] = cc;
            }
            foreach (var child in t.children)
            {
                var cg = Clone(child, map);
                cg.transform._parent = ct; ct.children.Add(cg.transform);
            }
            return copy;
        }

        static readonly Assembly engine = typeof(Engine).Assembly;
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    bool own = t.Assembly == engine || t.Assembly.GetName().Name == "Plugins";
                    if (!own && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    var v = f.GetValue(from);
                    // A script field whose type is a plain class is left at the copy's own
                    // default, even when that class is marked [Serializable]. Unity would copy it
                    // into the clone. Struct fields are copied as they stand, and references
                    // inside them are not re-pointed into the copy.
                    if (Serializable(f.FieldType, own)) f.SetValue(to, Remap(v, map));
                }
        }

        static bool Serializable(Type t, bool own) =>
            own || t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)
            || (t.IsArray && Serializable(t.GetElementType(), own))
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0], own));

        internal static object Remap(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Remap(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(Remap(x, map));
                    return nl;
                case UnityEventBase e: return e.Remapped(map);
                default: return v;
            }
        }

        // ---- frames ----
        static float fixedAccum;
        internal static void Step(MonoBehaviour mb, Coroutine c)
        {
            c.wakeAt = -1;
            c.startFrame = frame;
            while (!c.done && c.stack.Count > 0)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Log("Exception in coroutine of " + mb.GetType().Name + ": " + e); c.done = true; return; }
                if (!moved) { c.stack.Pop(); continue; }
                switch (top.Current)
                {
                    case WaitForSeconds w: c.wakeAt = Time.time + w.seconds; return;
                    case IEnumerator inner: c.stack.Push(inner); continue;
                    case Coroutine other: c.waitFor = other; return;
                    default: return;
                }
            }
            c.done = true;
        }

        static void CallStarts()
        {
            foreach (var c in all.ToList())
                if (on.Contains(c) && !c.destroyed && started.Add(c)) Call(c, "Start");
        }

        static void Phase(string name)
        {
            foreach (var c in all.ToList())
                if (on.Contains(c) && started.Contains(c) && !c.destroyed) Call(c, name);
        }

        internal static void RunFrame()
        {
            frame++;
            // Every frame counts as exactly 1/60 s, whatever real time passed. In Unity, deltaTime
            // follows the measured frame time instead.
            Time.unscaledDeltaTime = 1f / 60;
            Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount = frame;
            var pending = nextFrame.ToList(); nextFrame.Clear();
            foreach (var a in pending) a();
            CallStarts();
            fixedAccum += Time.deltaTime;
            float dt = Time.deltaTime;
            while (fixedAccum >= Time.fixedDeltaTime)
            {
                fixedAccum -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Phase("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.deltaTime = dt;
            }
            CallStarts();
            Phase("Update");
            foreach (var c in all.ToList()) if (on.Contains(c) && !c.destroyed) c.Tick();
            foreach (var mb in all.OfType<MonoBehaviour>().ToList())
            {
                if (mb.destroyed) continue;
                foreach (var t in mb.invokes.ToList())
                {
                    if (Time.time < t.at || !mb.invokes.Contains(t)) continue;
                    if (t.repeat < 0) mb.invokes.Remove(t); else t.at += Math.Max(t.repeat, 0.0001f);
                    Call(mb, t.method);
                }
                if (!mb.gameObject.activeInHierarchy) continue;
                foreach (var c in mb.routines.ToList())
                    if (!c.done && c.startFrame != frame && (c.waitFor == null || c.waitFor.done) && (c.wakeAt < 0 || Time.time >= c.wakeAt))
                    { c.waitFor = null; Step(mb, c); }
                mb.routines.RemoveAll(c => c.done);
            }
            Phase("LateUpdate");
            foreach (var d in doomed.Where(d => Time.time >= d.at).ToList()) { doomed.Remove(d); DestroyNow(d.obj); }
            SceneManager.EndOfFrame();
            Input.EndFrame();
        }

        // ---- scenes ----
        internal static void Build(Action build)
        {
            int from = objects.Count;
            building++;
            try { build(); }
            finally { building--; }
            foreach (var g in objects.Skip(from).ToList())
                if (!g.destroyed && !g.isPrefab) foreach (var c in g.components.ToList()) Refresh(c);
        }

        internal static void Unload()
        {
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.keep && !g.isPrefab && !g.destroyed).ToList()) DestroyNow(g);
            doomed.RemoveAll(d => !d.obj);
        }

        internal static void Clear()
        {
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            objects.Clear(); all.Clear(); awoken.Clear(); started.Clear(); on.Clear(); doomed.Clear(); nextFrame.Clear();
            frame = 0; fixedAccum = 0; created = 0; building = 0;
        }
    }
}
