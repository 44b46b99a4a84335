// Stand-in for Unity's physics: colliders as world boxes, CharacterController.Move over the ground, trigger enter/exit messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public bool Contains(Vector3 p) { Vector3 a = min, b = max; return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
    }

    public class Collider : Component
    {
        bool on = true;
        public bool enabled { get { return on; } set { on = value; } }
        public bool isTrigger { get; set; }
        /// <summary>
        /// The box is computed even when the collider is disabled, unlike Unity, which gives empty
        /// bounds for a disabled collider or inactive object.
        /// </summary>
        public Bounds bounds { get { return WorldBox(LocalBox()); } }

        internal virtual Bounds LocalBox() { return new Bounds(Vector3.zero, Vector3.one); }

        // World AABB of a local box turned by the transform: centre moved, extents through the absolute rotation.
        internal Bounds WorldBox(Bounds local)
        {
            Transform t = transform;
            Vector3 scale = t.lossyScale, e = Vector3.Scale(scale, local.extents);
            Quaternion rot = t.rotation;
            Vector3 ax = rot * new Vector3(e.x, 0, 0), ay = rot * new Vector3(0, e.y, 0), az = rot * new Vector3(0, 0, e.z);
            var ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds(t.position + rot * Vector3.Scale(scale, local.center), ext * 2f);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBox() { return new Bounds(center, size); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        /// <summary>
        /// The sphere is handled as a box, scaled per axis and turned with the transform, so its
        /// bounds grow with rotation and non-uniform scale; Unity keeps the sphere round and scales
        /// it by the largest axis.
        /// </summary>
        internal override Bounds LocalBox() { return new Bounds(center, Vector3.one * radius * 2f); }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        internal override Bounds LocalBox() { return new Bounds(center, new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f)); }
    }

    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        /// <summary>
        /// This stub's Move never reads this value, while Unity's controller refuses to climb
        /// slopes steeper than it.
        /// </summary>
        public float slopeLimit { get; set; } = 45f;
        public float stepOffset { get; set; } = 0.3f;
        public bool isGrounded { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }
        internal override Bounds LocalBox() { return new Bounds(center, new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f)); }

        // Moves, then lands on the highest non-trigger collider top under the footprint within the step (else the plane y=0).
        public CollisionFlags Move(Vector3 motion)
        {
            // Walls and ceilings never stop the motion, so Sides and Above are never reported;
            // Unity's controller sweeps its capsule against colliders. When no collider lies under
            // the footprint, the plane y=0 acts as ground here, which Unity does not have.
            float feet = bounds.min.y;
            transform.position += motion;
            Bounds box = bounds;
            float ground = float.NegativeInfinity;
            bool under = false;
            foreach (Collider c in PhysicsWorld.Colliders())
            {
                if (ReferenceEquals(c, this) || c.isTrigger) continue;
                Bounds b = c.bounds;
                if (b.min.x >= box.max.x || b.max.x <= box.min.x || b.min.z >= box.max.z || b.max.z <= box.min.z) continue;
                under = true;
                if (b.max.y <= feet + stepOffset) ground = Mathf.Max(ground, b.max.y);
            }
            if (!under) ground = 0f;
            isGrounded = box.min.y <= ground + 1e-4f;
            if (isGrounded) transform.position += new Vector3(0f, ground - box.min.y, 0f);
            collisionFlags = isGrounded ? CollisionFlags.Below : CollisionFlags.None;
            return collisionFlags;
        }
    }

    // The trigger pass after each frame's updates: pairs that start (or stop) overlapping get OnTriggerEnter (OnTriggerExit).
    static class PhysicsWorld
    {
        static Dictionary<long, (Collider, Collider)> touching = new Dictionary<long, (Collider, Collider)>();

        internal static void Reset() { touching.Clear(); }

        internal static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (GameObject go in EngineLoop.scene)
                if (go.live) foreach (Component c in go.components) if (c is Collider col && col.enabled) list.Add(col);
            return list;
        }

        internal static void Step()
        {
            List<Collider> cols = Colliders();
            int n = cols.Count;
            var mins = new Vector3[n];
            var maxs = new Vector3[n];
            var keys = new float[n];
            for (int i = 0; i < n; i++) { Bounds b = cols[i].bounds; mins[i] = b.min; maxs[i] = b.max; keys[i] = mins[i].z; }
            var index = new int[n];
            for (int i = 0; i < n; i++) index[i] = i;
            Array.Sort(keys, index);
            var now = new Dictionary<long, (Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (int x = 0; x < n; x++)
            {
                int i = index[x];
                Collider a = cols[i];
                for (int y = x + 1; y < n && keys[y] <= maxs[i].z; y++)
                {
                    int j = index[y];
                    Collider b = cols[j];
                    // Any pair with at least one trigger counts here, while Unity sends trigger
                    // messages only when one of the two also has a Rigidbody or
                    // CharacterController.
                    if (!(a.isTrigger || b.isTrigger) || ReferenceEquals(a.gameObject, b.gameObject)) continue;
                    if (mins[i].x > maxs[j].x || maxs[i].x < mins[j].x || mins[i].y > maxs[j].y || maxs[i].y < mins[j].y || mins[j].z > maxs[i].z) continue;
                    int ia = a.GetInstanceID(), ib = b.GetInstanceID();
                    long key = ia < ib ? ((long)ia << 32) | (uint)ib : ((long)ib << 32) | (uint)ia;
                    now[key] = (a, b);
                    if (!touching.ContainsKey(key)) entered.Add((a, b));
                }
            }
            var left = new List<(Collider, Collider)>();
            foreach (var pair in touching) if (!now.ContainsKey(pair.Key)) left.Add(pair.Value);
            touching = now;
            foreach (var (a, b) in entered) { Send(a, b, "OnTriggerEnter"); Send(b, a, "OnTriggerEnter"); }
            foreach (var (a, b) in left)
                if (a && b && a.enabled && b.enabled) { Send(a, b, "OnTriggerExit"); Send(b, a, "OnTriggerExit"); }
        }

        static void Send(Collider self, Collider other, string message)
        {
            if (!self || !self.gameObject.live || !other || !other.gameObject.live) return;
            foreach (Component c in self.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Messages.Call(mb, message, other);
        }
    }
}
