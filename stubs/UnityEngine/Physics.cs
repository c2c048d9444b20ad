// Stand-in for the Unity engine (UnityEngine): colliders, Rigidbody, Physics (raycasts, overlap tests, trigger messages). Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A small imitation of Unity physics with no simulation step. Colliders reduce to spheres or
    /// axis-aligned boxes, and a Rigidbody only drifts by its velocity. Raycasts, overlap tests and
    /// trigger messages each gather the enabled colliders of active scene objects afresh through
    /// Bodies. ForceMode has only Impulse and VelocityChange here, while Unity also has Force and
    /// Acceleration.
    /// </summary>
    public enum ForceMode { Impulse = 1, VelocityChange = 2 }

    // A plain Collider is a box of size 1 on its transform; the shapes below override Shape().
    public class Collider : Component
    {
        [SerializeField] bool on = true;
        public bool isTrigger;

        public bool enabled { get { return on; } set { on = value; } }
        internal override bool isEnabled { get { return on; } }

        // World shape: a sphere when radius >= 0, else an axis-aligned box of half size `half`.
        internal virtual void Shape(out Vector3 centre, out float radius, out Vector3 half)
        {
            centre = transform.position;
            radius = -1f;
            half = Physics.Abs(transform.lossyScale) * 0.5f;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override void Shape(out Vector3 centre, out float r, out Vector3 half)
        {
            Vector3 s = Physics.Abs(transform.lossyScale);
            centre = transform.TransformPoint(center);
            r = Math.Abs(radius) * Math.Max(s.x, Math.Max(s.y, s.z));
            half = new Vector3(r, r, r);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        /// <summary>
        /// The box ignores the transform's rotation and stays axis-aligned, unlike Unity, where a
        /// BoxCollider turns with its transform.
        /// </summary>
        internal override void Shape(out Vector3 centre, out float radius, out Vector3 half)
        {
            centre = transform.TransformPoint(center);
            radius = -1f;
            half = Vector3.Scale(Physics.Abs(size), Physics.Abs(transform.lossyScale)) * 0.5f;
        }
    }

    // Moves by its velocity each frame (no gravity, no collisions); mass 1.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        // Set by the scene: forces and velocity do not move a kinematic body.
        public bool isKinematic;

        // An impulse or a change of velocity, on a body of mass 1.
        public void AddForce(Vector3 force, ForceMode mode) { if (!isKinematic) velocity += force; }

        public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }

        internal override void EngineUpdate()
        {
            if (!isKinematic && velocity != Vector3.zero) transform.position += velocity * Time.deltaTime;
        }
    }

    public static class Physics
    {
        internal const int DefaultRaycastLayers = ~(1 << 2);

        struct Body
        {
            public Collider c;
            public Vector3 centre, half;
            public float radius;
        }

        static Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            if (direction.sqrMagnitude == 0f) return false;
            Vector3 d = direction.normalized;
            bool found = false;
            foreach (Body b in Bodies(layerMask))
            {
                float t;
                Vector3 normal;
                bool hit = b.radius >= 0f ? RaySphere(origin, d, b.centre, b.radius, out t, out normal) : RayBox(origin, d, b.centre, b.half, out t, out normal);
                if (!hit || t > maxDistance || (found && t >= hitInfo.distance)) continue;
                found = true;
                hitInfo.collider = b.c;
                hitInfo.distance = t;
                hitInfo.point = origin + d * t;
                hitInfo.normal = normal;
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
        {
            var probe = new Body { centre = position, radius = Math.Max(0f, radius), half = new Vector3(radius, radius, radius) };
            var found = new List<Collider>();
            foreach (Body b in Bodies(layerMask))
                if (Overlap(probe, b)) found.Add(b.c);
            return found.ToArray();
        }

        // Once a frame (called by the engine): OnTriggerEnter/Exit for the pairs of enabled colliders of active
        // objects that overlap, one of them a trigger. A pair whose collider was destroyed, disabled or deactivated exits.
        internal static void UpdateTriggers()
        {
            // Trigger messages go out here even when neither collider has a Rigidbody, and no
            // OnTriggerStay is sent, unlike Unity, which needs a Rigidbody on at least one of the
            // pair and sends OnTriggerStay each physics step while the colliders overlap.
            List<Body> all = Bodies(-1);
            var now = new Dictionary<long, Collider[]>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i].c, b = all[j].c;
                    if ((a.isTrigger || b.isTrigger) && !Related(a.transform, b.transform) && Overlap(all[i], all[j]))
                        now[Key(a, b)] = new[] { a, b };
                }
            Dictionary<long, Collider[]> before = touching;
            touching = now;
            foreach (var pair in before)
                if (!now.ContainsKey(pair.Key)) Send(pair.Value, "OnTriggerExit");
            foreach (var pair in now)
                if (!before.ContainsKey(pair.Key)) Send(pair.Value, "OnTriggerEnter");
        }

        static void Send(Collider[] pair, string message)
        {
            for (int k = 0; k < 2; k++)
            {
                Collider self = pair[k], other = pair[1 - k];
                if (self && self.gameObject && self.gameObject.activeInHierarchy)
                    self.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            }
        }

        static long Key(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
        }

        // Colliders of one object or of one hierarchy line (parent and child) never touch each other.
        static bool Related(Transform a, Transform b)
        {
            for (Transform t = a; t != null; t = t.parent) if (t == b) return true;
            for (Transform t = b; t != null; t = t.parent) if (t == a) return true;
            return false;
        }

        static List<Body> Bodies(int layerMask)
        {
            var list = new List<Body>();
            foreach (GameObject go in Engine.SceneObjects)
            {
                if (!go.activeInHierarchy || ((1 << go.layer) & layerMask) == 0) continue;
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    if (!c.enabled) continue;
                    var b = new Body { c = c };
                    c.Shape(out b.centre, out b.radius, out b.half);
                    list.Add(b);
                }
            }
            return list;
        }

        static bool Overlap(Body a, Body b)
        {
            if (a.radius >= 0f && b.radius >= 0f)
            {
                float r = a.radius + b.radius;
                return (a.centre - b.centre).sqrMagnitude <= r * r;
            }
            if (a.radius >= 0f) return SphereBox(a.centre, a.radius, b.centre, b.half);
            if (b.radius >= 0f) return SphereBox(b.centre, b.radius, a.centre, a.half);
            Vector3 d = Abs(a.centre - b.centre), h = a.half + b.half;
            return d.x <= h.x && d.y <= h.y && d.z <= h.z;
        }

        static bool SphereBox(Vector3 c, float r, Vector3 centre, Vector3 half)
        {
            Vector3 lo = centre - half, hi = centre + half;
            var p = new Vector3(Mathf.Clamp(c.x, lo.x, hi.x), Mathf.Clamp(c.y, lo.y, hi.y), Mathf.Clamp(c.z, lo.z, hi.z));
            return (p - c).sqrMagnitude <= r * r;
        }

        // A ray that starts inside a collider does not hit it, as in Unity.
        static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t, out Vector3 normal)
        {
            t = 0f;
            normal = -d;
            Vector3 oc = o - c;
            float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - r * r;
            float disc = b * b - cc;
            if (cc <= 0f || disc < 0f) return false;
            t = -b - (float)Math.Sqrt(disc);
            if (t < 0f) return false;
            if (r > 0f) normal = (o + d * t - c) / r;
            return true;
        }

        static bool RayBox(Vector3 o, Vector3 d, Vector3 c, Vector3 half, out float t, out Vector3 normal)
        {
            t = 0f;
            normal = -d;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, lo = { c.x - half.x, c.y - half.y, c.z - half.z }, hi = { c.x + half.x, c.y + half.y, c.z + half.z };
            bool inside = true;
            for (int i = 0; i < 3; i++) inside &= oo[i] > lo[i] && oo[i] < hi[i];
            if (inside) return false;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-12f)
                {
                    if (oo[i] < lo[i] || oo[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
            }
            if (tmax < tmin || tmax < 0f || tmin < 0f) return false;
            t = tmin;
            float sign = dd[axis] > 0f ? -1f : 1f;
            normal = axis == 0 ? new Vector3(sign, 0f, 0f) : axis == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign);
            return true;
        }

        internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
    }
}
