// Stand-in for Unity's physics: box, sphere and mesh colliders (a mesh as its box, boxes
// axis-aligned), raycasts, sphere overlaps, layers and trigger messages. No forces are simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Layers are resolved through a static table of 32 names. Every query walks the enabled
    /// colliders on active scene objects whose layer is in the mask. A raycast keeps the nearest
    /// hit, and StepTriggers compares this step's overlapping pairs with the last step's to choose
    /// Enter, Stay or Exit.
    /// </summary>
    public struct LayerMask
    {
        public int value;
        static readonly string[] names = new string[32];

        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
        }

        /// <summary>User layers (8 and up) are named by the scene that uses them.</summary>
        public static void SetLayerName(int layer, string name) { names[layer] = name; }

        public static int NameToLayer(string name) { return Array.IndexOf(names, name); }

        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }

        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public abstract class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 center;

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal abstract void Box(out Vector3 min, out Vector3 max);

        internal virtual bool Raycast(Vector3 o, Vector3 d, out float dist)
        {
            Vector3 min, max;
            Box(out min, out max);
            dist = 0;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            float[] O = { o.x, o.y, o.z }, D = { d.x, d.y, d.z }, A = { min.x, min.y, min.z }, B = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(D[i]) < 1e-8f)
                {
                    if (O[i] < A[i] || O[i] > B[i]) return false;
                    continue;
                }
                float t1 = (A[i] - O[i]) / D[i], t2 = (B[i] - O[i]) / D[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            if (tmax < tmin || tmin < 0) return false;
            dist = tmin;
            return true;
        }

        internal virtual bool Overlaps(Vector3 c, float r)
        {
            Vector3 min, max;
            Box(out min, out max);
            var p = new Vector3(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y), Mathf.Clamp(c.z, min.z, max.z));
            return (p - c).sqrMagnitude <= r * r;
        }

        internal bool Overlaps(Collider other)
        {
            var s = other as SphereCollider;
            if (s != null) return Overlaps(s.WorldCenter, s.WorldRadius);
            Vector3 a0, a1, b0, b1;
            Box(out a0, out a1);
            other.Box(out b0, out b1);
            return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override void Box(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
            s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            min = c - s; max = c + s;
        }
    }

    public class MeshCollider : BoxCollider { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

        internal float WorldRadius
        {
            get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }

        internal override void Box(out Vector3 min, out Vector3 max)
        {
            var r = Vector3.one * WorldRadius;
            min = WorldCenter - r; max = WorldCenter + r;
        }

        internal override bool Raycast(Vector3 o, Vector3 d, out float dist)
        {
            dist = 0;
            Vector3 m = o - WorldCenter;
            float b = Vector3.Dot(m, d), c = m.sqrMagnitude - WorldRadius * WorldRadius;
            if (c <= 0) return false;
            float disc = b * b - c;
            if (b > 0 || disc < 0) return false;
            dist = -b - Mathf.Sqrt(disc);
            return true;
        }

        internal override bool Overlaps(Vector3 c, float r)
        {
            float rr = r + WorldRadius;
            return (c - WorldCenter).sqrMagnitude <= rr * rr;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

        internal static void Clear() { touching.Clear(); }

        static IEnumerable<Collider> Colliders(int mask)
        {
            foreach (var go in Engine.SceneObjects())
                if (go.activeInHierarchy && (mask & (1 << go.layer)) != 0)
                    foreach (var c in go.GetComponents<Collider>())
                        if (c.enabled) yield return c;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>The nearest collider along the ray within maxDistance; one the ray starts in is passed over.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (var c in Colliders(layerMask))
            {
                float dist;
                if (c.Raycast(origin, d, out dist) && dist <= best)
                {
                    best = dist;
                    found = true;
                    // The hit records only point, distance and collider; unlike Unity's
                    // RaycastHit, it has no surface normal.
                    hitInfo = new RaycastHit { collider = c, distance = dist, point = origin + d * dist };
                }
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders(layerMask).Where(c => c.Overlaps(position, radius)).ToArray();
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask)
        {
            var all = OverlapSphere(position, radius, layerMask);
            int n = Math.Min(all.Length, results.Length);
            Array.Copy(all, results, n);
            return n;
        }

        /// <summary>OnTriggerEnter/Stay/Exit to both objects while a trigger overlaps a collider with a Rigidbody.</summary>
        internal static void StepTriggers()
        {
            var all = Colliders(~0).ToArray();
            var now = new HashSet<Tuple<Collider, Collider>>();
            foreach (var t in all)
            {
                if (!t.isTrigger) continue;
                foreach (var c in all)
                {
                    if (c == t || c.go == t.go || (c.isTrigger && now.Contains(Tuple.Create(c, t)))) continue;
                    var rt = t.attachedRigidbody;
                    var rc = c.attachedRigidbody;
                    if ((rt == null && rc == null) || (rt != null && rt == rc) || !t.Overlaps(c)) continue;
                    now.Add(Tuple.Create(t, c));
                }
            }
            foreach (var pair in now)
            {
                string msg = touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
                Send(pair.Item1, pair.Item2, msg);
                Send(pair.Item2, pair.Item1, msg);
            }
            foreach (var pair in touching)
                if (!now.Contains(pair) && pair.Item1 && pair.Item2 && pair.Item1.go.activeInHierarchy && pair.Item2.go.activeInHierarchy
                    && pair.Item1.enabled && pair.Item2.enabled)
                {
                    Send(pair.Item1, pair.Item2, "OnTriggerExit");
                    Send(pair.Item2, pair.Item1, "OnTriggerExit");
                }
            touching = now;
        }

        static void Send(Collider to, Collider other, string msg)
        {
            if (!to || !to.go.activeInHierarchy) return;
            foreach (var c in to.go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Engine.Call(c, msg, other);
            var rb = to.attachedRigidbody;
            if (rb != null && rb.go != to.go)
                foreach (var c in rb.go.components.ToArray())
                    if (c is MonoBehaviour && !c.destroyed) Engine.Call(c, msg, other);
        }
    }
}
