// Stand-in for the Unity engine (colliders, Rigidbody, HingeJoint, Collision, Physics, LayerMask): no simulation, simple kinematics and bounds raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parentT) { var r = t.go.GetComponent<Rigidbody>(); if (r != null) return r; }
                return null;
            }
        }
        // World axis-aligned box from the object's position/rotation/lossyScale and the shape's center and half size.
        public Bounds bounds
        {
            get
            {
                Vector3 h = HalfSize(transform.lossyScale);
                var q = transform.rotation;
                Vector3 ax = q * new Vector3(h.x, 0f, 0f), ay = q * new Vector3(0f, h.y, 0f), az = q * new Vector3(0f, 0f, h.z);
                var ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
                return new Bounds(transform.TransformPoint(Center), ext * 2f);
            }
        }
        internal virtual Vector3 Center { get { return Vector3.zero; } }
        internal virtual Vector3 HalfSize(Vector3 scale) { return Vector3.zero; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Vector3 Center { get { return center; } }
        internal override Vector3 HalfSize(Vector3 s)
        {
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return new Vector3(r, r, r);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 Center { get { return center; } }
        internal override Vector3 HalfSize(Vector3 s) { return new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f; }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        [NonSerialized] Vector3 v, w, dv, dw;
        public Vector3 velocity { get { return v; } set { v = value; } }
        public Vector3 angularVelocity { get { return w; } set { w = value; } }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float mass { get; set; } = 1f;
        public RigidbodyConstraints constraints { get; set; }

        // Forces are gathered and applied by the next fixed step.
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode) { dv += Change(force, mode); }
        public void AddTorque(Vector3 torque, ForceMode mode) { dw += Change(torque, mode); }
        Vector3 Change(Vector3 f, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return f * (Time.fixedDeltaTime / mass);
                case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
                case ForceMode.Impulse: return f / mass;
                default: return f;
            }
        }

        // Gravity, gathered forces, drag, then velocity into position and angular velocity into rotation; frozen axes stay put.
        internal void Step(float dt)
        {
            // Step only integrates velocity into the transform and never detects or resolves
            // contacts, so bodies pass through colliders, unlike Unity, whose physics solver
            // pushes them apart.
            if (isKinematic) { dv = dw = Vector3.zero; return; }
            if (useGravity) v += Physics.gravity * dt;
            v += dv; w += dw; dv = dw = Vector3.zero;
            v *= Mathf.Clamp01(1f - drag * dt);
            w *= Mathf.Clamp01(1f - angularDrag * dt);
            if (w.magnitude > 7f) w = w.normalized * 7f;
            var c = constraints;
            v = new Vector3(Has(c, 2) ? 0f : v.x, Has(c, 4) ? 0f : v.y, Has(c, 8) ? 0f : v.z);
            w = new Vector3(Has(c, 16) ? 0f : w.x, Has(c, 32) ? 0f : w.y, Has(c, 64) ? 0f : w.z);
            transform.position += v * dt;
            if (w != Vector3.zero) transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w.normalized) * transform.rotation;
        }
        static bool Has(RigidbodyConstraints c, int flag) { return ((int)c & flag) != 0; }
    }

    /// <summary>
    /// Holds only its settings and Step ignores it, so the body is not held to the hinge axis or to
    /// connectedBody, unlike Unity, where the joint constrains the motion.
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    public class HingeJoint : Component
    {
        public Rigidbody connectedBody { get; set; }
        public Vector3 axis { get; set; } = Vector3.right;
        public Vector3 anchor { get; set; }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    // What one side of a contact is told about the other (Engine.Collide).
    public class Collision
    {
        internal Collision(GameObject other, Vector3 point, Vector3 normal, Vector3 relativeVelocity)
        {
            gameObject = other;
            collider = other.collider;
            rigidbody = collider != null ? collider.attachedRigidbody : other.rigidbody;
            contacts = new[] { new ContactPoint { point = point, normal = normal } };
            this.relativeVelocity = relativeVelocity;
        }
        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }
        public Collider collider { get; private set; }
        public Rigidbody rigidbody { get; private set; }
        public ContactPoint[] contacts { get; private set; }
        public Vector3 relativeVelocity { get; private set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            var hits = RaycastAll(origin, direction, distance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        // Enabled colliders on active objects of the masked layers, tested by their world bounds, nearest first.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            var d = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (var g in Engine.Live())
            {
                if ((layerMask & (1 << g.layer)) == 0) continue;
                foreach (var c in g.comps.OfType<Collider>())
                {
                    var b = c.bounds;
                    float t;
                    // Every shape is tested by its world axis-aligned bounds, so a sphere or a
                    // rotated box is hit where that box begins rather than on its true surface as
                    // in Unity.
                    if (!c.enabled || c.destroyed || !b.IntersectRay(origin, d, out t) || t < 0f || t > distance) continue;
                    int axis = -1; float best = float.NegativeInfinity;
                    for (int i = 0; i < 3; i++)
                    {
                        if (Math.Abs(d[i]) < 1e-8f) continue;
                        float ti = ((d[i] > 0f ? b.min[i] : b.max[i]) - origin[i]) / d[i];
                        if (ti > best) { best = ti; axis = i; }
                    }
                    var n = Vector3.zero;
                    // The normal is the face of that bounding box the ray entered: for a ray along
                    // +x, axis 0 wins and n is (-1, 0, 0). Unity reports the normal of the
                    // collider's actual surface.
                    if (axis >= 0) n[axis] = d[axis] > 0f ? -1f : 1f;
                    hits.Add(new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }

    public struct LayerMask
    {
        static readonly string[] names = Builtin();
        static string[] Builtin() { var n = new string[32]; n[0] = "Default"; n[1] = "TransparentFX"; n[2] = "Ignore Raycast"; n[4] = "Water"; return n; }

        int mask;
        public int value { get { return mask; } set { mask = value; } }
        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int value) { return new LayerMask { mask = value }; }
        public static int NameToLayer(string layerName) { return layerName == null ? -1 : Array.IndexOf(names, layerName); }
        // For the host: names a user layer (8-31), as the project's tag manager would.
        public static void SetName(int layer, string name) { names[layer] = name; }
    }
}
