// Stand-in for Unity's physics (UnityEngine): plain, enough for the race. A Rigidbody moves by its
// velocity each fixed step and takes Physics.gravity; it rests on the top of the non-trigger
// colliders under its centre; colliders are world boxes (Collider.bounds); Physics.Raycast hits
// collider boxes on the masked layers; OnTriggerEnter/Stay/Exit reach both objects where a
// rigidbody's collider and another collider, one of them a trigger, overlap. No solver beyond that.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true, isKinematic;
        public Vector3 centerOfMass;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual Bounds Local => new Bounds(Vector3.zero, Vector3.zero);
        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
        public Bounds bounds
        {
            get
            {
                var l = Local;
                var b = new Bounds(transform.TransformPoint(l.center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(l.center + Vector3.Scale(l.extents, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2f - 1))));
                return b;
            }
        }
        internal Rigidbody Body
        {
            get { for (var t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Bounds Local => new Bounds(center, size);
    }

    public sealed class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;
        public float skinWidth;
        /// <summary>
        /// The collider is the mesh's bounding box, not the mesh surface that Unity's mesh collider
        /// tests against.
        /// </summary>
        internal override Bounds Local => (sharedMesh ?? GetComponent<MeshFilter>()?.sharedMesh)?.bounds ?? new Bounds(Vector3.zero, Vector3.zero);
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Live() => Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.Live).ToList();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var d = direction.normalized;
            float best = float.MaxValue;
            foreach (var c in Live().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                var b = c.bounds;
                // A ray that starts inside a box hits it at distance 0 here; Unity's Raycast does
                // not detect colliders the ray starts inside.
                float near = 0, far = maxDistance;
                bool hit = true;
                for (int i = 0; i < 3 && hit; i++)
                {
                    if (Math.Abs(d[i]) < 1e-6f) { hit = origin[i] >= b.min[i] && origin[i] <= b.max[i]; continue; }
                    float t1 = (b.min[i] - origin[i]) / d[i], t2 = (b.max[i] - origin[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2)); far = Math.Min(far, Math.Max(t1, t2));
                    hit = near <= far;
                }
                if (hit && near < best) { best = near; hitInfo = new RaycastHit { collider = c, distance = near, point = origin + d * near }; }
            }
            return best < float.MaxValue;
        }

        internal static void Step(float dt)
        {
            var live = Live();
            foreach (var rb in Engine.SceneObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null && !r.isKinematic).ToList())
            {
                if (rb.useGravity) rb.velocity += gravity * dt;
                var own = live.Where(c => !c.isTrigger && c.Body == rb).ToList();
                var t = rb.transform;
                if (own.Count == 0) { t.position += rb.velocity * dt; continue; }
                var box = own.Select(c => c.bounds).Aggregate((a, b) => { a.Encapsulate(b); return a; });
                float oldBottom = box.min.y, newBottom = oldBottom + rb.velocity.y * dt;
                var centre = box.center + rb.velocity * dt;
                t.position += rb.velocity * dt;
                if (rb.velocity.y > 0) continue;
                float? top = null;
                foreach (var c in live.Where(c => !c.isTrigger && c.Body != rb))
                {
                    var b = c.bounds;
                    if (centre.x < b.min.x || centre.x > b.max.x || centre.z < b.min.z || centre.z > b.max.z) continue;
                    if (b.max.y <= oldBottom + 0.05f && b.max.y >= newBottom - 0.001f && (top == null || b.max.y > top)) top = b.max.y;
                }
                if (top != null) { t.position += new Vector3(0, top.Value - newBottom, 0); rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z); }
            }
            Triggers(live);
        }

        static void Triggers(List<Collider> live)
        {
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in live.Where(c => c.Body != null))
                foreach (var b in live)
                {
                    if (a == b || (!a.isTrigger && !b.isTrigger) || a.Body == b.Body || !a.bounds.Intersects(b.bounds)) continue;
                    if (b.Body != null && now.Contains((b, a))) continue;
                    now.Add((a, b));
                }
            foreach (var (a, b) in now)
            {
                string msg = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                if (!a.Live || !b.Live) continue;
                a.gameObject.SendMessage(msg, b);
                if (b.Live && a.Live) b.gameObject.SendMessage(msg, a);
            }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToList())
            {
                if (!a.destroyed && a.gameObject.activeInHierarchy) a.gameObject.SendMessage("OnTriggerExit", b);
                if (!b.destroyed && b.gameObject.activeInHierarchy) b.gameObject.SendMessage("OnTriggerExit", a);
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        internal static void Reset() => touching.Clear();
    }
}
