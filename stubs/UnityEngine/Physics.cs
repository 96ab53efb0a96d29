// Stand-in for Unity's 3D physics (UnityEngine.Physics, colliders, Rigidbody, RaycastHit, Collision):
// every collider is a box aligned to the world axes (rotation is ignored), rays are cast against those
// boxes, bodies fall under gravity and move by their velocity with no collision response, and overlaps
// that involve a Rigidbody send the trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Collider : Component
    {
        [field: SerializeField] public bool isTrigger { get; set; }

        /// <summary>The Rigidbody on this object or on its nearest ancestor that has one.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        /// <summary>The world box: the shape's centre and size in local units, scaled by lossyScale and placed at the position.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 size = Vector3.Scale(LocalSize, scale);
                size = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z));
                return new Bounds(transform.position + Vector3.Scale(LocalCenter, scale), size);
            }
        }

        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalSize => Vector3.zero;
        internal bool Live => this != null && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }

    public class CapsuleCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public float radius { get; set; } = 0.5f;
        [field: SerializeField] public float height { get; set; } = 2;
        /// <summary>The axis the capsule runs along: 0 = x, 1 = y, 2 = z.</summary>
        [field: SerializeField] public int direction { get; set; } = 1;

        internal override Vector3 LocalCenter => center;
        /// <summary>
        /// The capsule is treated as the box around it, so rays and overlaps also meet its empty
        /// corners, unlike Unity, which tests the rounded shape; with radius 0.5 and height 2 along
        /// y the box is 1 by 2 by 1.
        /// </summary>
        internal override Vector3 LocalSize
        {
            get
            {
                float across = 2 * radius, along = Math.Max(height, across);
                return direction == 0 ? new Vector3(along, across, across)
                    : direction == 2 ? new Vector3(across, across, along)
                    : new Vector3(across, along, across);
            }
        }
    }

    public class Rigidbody : Component
    {
        [field: SerializeField] public float mass { get; set; } = 1;
        [field: SerializeField] public float drag { get; set; }
        [field: SerializeField] public bool useGravity { get; set; } = true;
        [field: SerializeField] public bool isKinematic { get; set; }

        Vector3 currentVelocity, currentAngularVelocity;

        public Vector3 velocity { get => currentVelocity; set => currentVelocity = value; }
        /// <summary>Radians per second around each world axis.</summary>
        public Vector3 angularVelocity { get => currentAngularVelocity; set => currentAngularVelocity = value; }

        /// <summary>Changes the velocity at once by what the force gives over one fixed step.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            float dt = Time.fixedDeltaTime;
            currentVelocity += mode switch
            {
                ForceMode.Force => force * (dt / mass),
                ForceMode.Acceleration => force * dt,
                ForceMode.Impulse => force / mass,
                _ => force,
            };
        }

        internal void Step(float dt)
        {
            if (isKinematic) return;
            if (useGravity) currentVelocity += Physics.gravity * dt;
            if (drag > 0) currentVelocity *= 1 / (1 + drag * dt);
            transform.position += currentVelocity * dt;
            if (currentAngularVelocity != Vector3.zero)
            {
                Vector3 turn = currentAngularVelocity * (dt * Mathf.Rad2Deg);
                transform.rotation = Quaternion.Euler(turn.x, turn.y, turn.z) * transform.rotation;
            }
        }
    }

    public struct RaycastHit
    {
        internal Collider hitCollider;

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider => hitCollider;
        /// <summary>The hit Rigidbody's transform when the collider has one, else the collider's.</summary>
        public Transform transform
        {
            get
            {
                if (hitCollider == null) return null;
                Rigidbody rb = hitCollider.attachedRigidbody;
                return rb != null ? rb.transform : hitCollider.transform;
            }
        }
    }

    /// <summary>What one side of a contact is told about the other side.</summary>
    public class Collision
    {
        internal Collision(Collider other) { collider = other; rigidbody = other.attachedRigidbody; }

        public Collider collider { get; }
        public Rigidbody rigidbody { get; }
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        /// <summary>Pairs touching after the last step, with whether the pair is a trigger contact.</summary>
        static Dictionary<Pair, bool> contacts = new Dictionary<Pair, bool>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            bool found = false;
            foreach (RaycastHit hit in Cast(ray, maxDistance, layerMask))
                if (!found || hit.distance < hitInfo.distance) { hitInfo = hit; found = true; }
            return found;
        }

        /// <summary>Every collider the ray passes into, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = Cast(new Ray(origin, direction), maxDistance, layerMask);
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            if (ray.direction == Vector3.zero) return hits;
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (Enter(c.bounds, ray, out float distance, out Vector3 normal) && distance <= maxDistance)
                    hits.Add(new RaycastHit { hitCollider = c, point = ray.GetPoint(distance), normal = normal, distance = distance });
            }
            return hits;
        }

        /// <summary>Where the ray enters the box; a box that holds the origin is not entered.</summary>
        static bool Enter(Bounds box, Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0;
            normal = Vector3.zero;
            if (box.Contains(ray.origin)) return false;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { box.min.x, box.min.y, box.min.z }, hi = { box.max.x, box.max.y, box.max.z };
            float near = 0, far = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (Math.Min(t1, t2) > near) { near = Math.Min(t1, t2); axis = i; }
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return false;
            }
            if (axis < 0) return false;
            float side = d[axis] > 0 ? -1 : 1;
            normal = axis == 0 ? new Vector3(side, 0, 0) : axis == 1 ? new Vector3(0, side, 0) : new Vector3(0, 0, side);
            distance = near;
            return true;
        }

        static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (GameObject go in GameObject.All)
                if (go.activeInHierarchy)
                    foreach (Collider c in go.GetComponents<Collider>())
                        if (c.Live) list.Add(c);
            return list;
        }

        /// <summary>One fixed step: move the bodies, then report the contacts that began, lasted or ended.</summary>
        internal static void Simulate(float dt)
        {
            foreach (GameObject go in GameObject.All)
                if (go.activeInHierarchy)
                    foreach (Rigidbody rb in go.GetComponents<Rigidbody>())
                        if (rb != null) rb.Step(dt);

            List<Collider> colliders = LiveColliders();
            var bodies = new Rigidbody[colliders.Count];
            var boxes = new Bounds[colliders.Count];
            var roots = new Transform[colliders.Count];
            for (int i = 0; i < colliders.Count; i++)
            {
                bodies[i] = colliders[i].attachedRigidbody;
                boxes[i] = colliders[i].bounds;
                for (roots[i] = colliders[i].transform; roots[i].parent != null; roots[i] = roots[i].parent) { }
            }
            var now = new Dictionary<Pair, bool>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    // One Rigidbody on either side is enough here, even a kinematic one, while
                    // Unity sends no collision messages between a kinematic body and a static
                    // collider or another kinematic body.
                    if (bodies[i] == null && bodies[j] == null) continue;
                    // The parts of one object's hierarchy never touch each other in this stand-in.
                    if (ReferenceEquals(roots[i], roots[j])) continue;
                    if (boxes[i].Intersects(boxes[j])) now[new Pair(colliders[i], colliders[j])] = colliders[i].isTrigger || colliders[j].isTrigger;
                }

            Dictionary<Pair, bool> before = contacts;
            contacts = now;
            // Only solid contacts are reported as ending, and OnTriggerStay is not sent below
            // either, unlike Unity, which sends OnTriggerStay and OnTriggerExit for trigger pairs.
            foreach (KeyValuePair<Pair, bool> old in before)
                if (!now.ContainsKey(old.Key) && !old.Value && old.Key.a.Live && old.Key.b.Live) Send(old.Key, "OnCollisionExit", false);
            foreach (KeyValuePair<Pair, bool> pair in now)
            {
                bool lasted = before.TryGetValue(pair.Key, out bool wasTrigger) && wasTrigger == pair.Value;
                if (!lasted) Send(pair.Key, pair.Value ? "OnTriggerEnter" : "OnCollisionEnter", pair.Value);
                else if (!pair.Value) Send(pair.Key, "OnCollisionStay", false);
            }
        }

        /// <summary>Tells both sides: each collider's object and, if different, its Rigidbody's object.</summary>
        static void Send(Pair pair, string message, bool trigger)
        {
            SendSide(pair.a, pair.b, message, trigger);
            SendSide(pair.b, pair.a, message, trigger);
        }

        static void SendSide(Collider self, Collider other, string message, bool trigger)
        {
            if (self == null || other == null) return;
            object arg = trigger ? other : new Collision(other);
            GameObject own = self.gameObject;
            Rigidbody rb = self.attachedRigidbody;
            if (own != null) own.SendToBehaviours(message, arg);
            if (rb != null && rb.gameObject != own) rb.gameObject.SendToBehaviours(message, arg);
        }

        internal static void Reset() => contacts = new Dictionary<Pair, bool>();

        /// <summary>An unordered pair of colliders, compared by identity.</summary>
        readonly struct Pair : IEquatable<Pair>
        {
            public readonly Collider a, b;
            public Pair(Collider a, Collider b) { this.a = a; this.b = b; }
            public bool Equals(Pair o) => (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            public override bool Equals(object o) => o is Pair p && Equals(p);
            public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
        }
    }
}
