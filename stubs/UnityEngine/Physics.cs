// Stand-in for Unity's physics: colliders overlap as world-space boxes (a moving Rigidbody's box covers the whole
// step), Rigidbody moves by its velocity, CharacterController moves and stands on the ground plane y = 0.
// A Rigidbody under gravity stops falling there too; a solid one landing gets OnCollisionEnter (no collider: the ground).
// Trigger pairs send OnTriggerEnter/Stay/Exit, solid pairs OnCollisionEnter, where one side has a Rigidbody
// (or, for triggers, is a CharacterController); a CharacterController meets solid colliders through Move only.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        [SerializeField] bool enabledField = true;
        public bool enabled { get => enabledField; set => enabledField = value; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal virtual Vector3 Half => Vector3.zero;
        internal bool Live => !destroyed && enabledField && gameObject.activeInHierarchy;
    }
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 Half => size / 2;
    }
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 Half => new Vector3(radius, radius, radius);
    }
    public class CharacterController : Collider
    {
        public float radius = 0.5f, height = 2;
        public bool isGrounded;
        internal override Vector3 Half => new Vector3(radius, height / 2, radius);
        /// <summary>
        /// Unlike Unity, where Move returns CollisionFlags and is blocked by other colliders, this
        /// Move returns nothing and stops only at the plane y = 0.
        /// </summary>
        public void Move(Vector3 motion)
        {
            var p = transform.position + motion;
            isGrounded = p.y <= 0;
            if (isGrounded) p.y = 0;
            transform.position = p;
            if (isGrounded) Physics.Tell(gameObject, "OnControllerColliderHit", new ControllerColliderHit { controller = this, normal = Vector3.up, point = p });
        }
    }
    public class ControllerColliderHit
    {
        public CharacterController controller;
        public Vector3 normal, point;
    }
    /// <summary>
    /// Holds only the other collider, unlike Unity's Collision, which also gives contact points and
    /// relative velocity.
    /// </summary>
    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public float mass = 1;
        internal Vector3 force, from;
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void AddForce(Vector3 f) => force += f;
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
    }

    public static class Physics
    {
        internal static readonly Dictionary<(Collider, Collider), bool> pairs = new Dictionary<(Collider, Collider), bool>();
        internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) ignored.Add(Layers(layer1, layer2)); else ignored.Remove(Layers(layer1, layer2));
        }
        static (int, int) Layers(int a, int b) => (Math.Min(a, b), Math.Max(a, b));

        static IEnumerable<Collider> Colliders() => Engine.Live().SelectMany(g => g.components).OfType<Collider>().Where(c => c.Live);
        static (Vector3 min, Vector3 max) Box(Collider c, Rigidbody rb)
        {
            Vector3 p = c.transform.position, h = c.Half, min = p - h, max = p + h;
            if (rb != null)
            {
                var q = rb.from + (p - rb.transform.position);
                min = new Vector3(Math.Min(min.x, q.x - h.x), Math.Min(min.y, q.y - h.y), Math.Min(min.z, q.z - h.z));
                max = new Vector3(Math.Max(max.x, q.x + h.x), Math.Max(max.y, q.y + h.y), Math.Max(max.z, q.z + h.z));
            }
            return (min, max);
        }

        /// <summary>
        /// Tests the sphere against each collider's box, swept over the last step for a Rigidbody,
        /// rather than against its true shape as Unity does.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) => Colliders().Where(c =>
        {
            var (min, max) = Box(c, c.attachedRigidbody);
            var d = new Vector3(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y), Math.Clamp(position.z, min.z, max.z)) - position;
            return d.sqrMagnitude <= radius * radius;
        }).ToArray();

        internal static void Step(float dt)
        {
            foreach (var rb in Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody>().ToList())
            {
                rb.from = rb.transform.position;
                // Gravity is fixed here, whereas Unity uses Physics.gravity, which defaults to
                // this value and can be changed.
                if (rb.useGravity) rb.velocity += new Vector3(0, -9.81f, 0) * dt;
                rb.velocity += rb.force * (dt / rb.mass);
                rb.force = Vector3.zero;
                rb.transform.position += rb.velocity * dt;
                var p = rb.transform.position;
                if (!rb.useGravity || p.y >= 0) continue;
                rb.transform.position = new Vector3(p.x, 0, p.z);
                rb.velocity.y = 0;
                if (rb.from.y > 0 && rb.gameObject.components.OfType<Collider>().Any(c => c.Live && !c.isTrigger))
                    Tell(rb.gameObject, "OnCollisionEnter", new Collision());
            }
            var cols = Colliders().ToList();
            var bodies = cols.Select(c => c.attachedRigidbody).ToList();
            var boxes = cols.Select((c, i) => Box(c, bodies[i])).ToList();
            var now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    var (amin, amax) = boxes[i];
                    var (bmin, bmax) = boxes[j];
                    if (amax.x < bmin.x || bmax.x < amin.x || amax.y < bmin.y || bmax.y < amin.y || amax.z < bmin.z || bmax.z < amin.z) continue;
                    if (ignored.Contains(Layers(a.gameObject.layer, b.gameObject.layer))) continue;
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (ra != null && ra == rb) continue;
                    bool trigger = a.isTrigger || b.isTrigger, cc = a is CharacterController || b is CharacterController;
                    if (trigger ? ra != null || rb != null || cc : (ra != null || rb != null) && !cc) now[(a, b)] = trigger;
                }
            foreach (var p in now)
            {
                bool was = pairs.ContainsKey(p.Key);
                // Solid pairs get only OnCollisionEnter here; Unity also sends OnCollisionStay and
                // OnCollisionExit.
                if (p.Value) Both(p.Key, was ? "OnTriggerStay" : "OnTriggerEnter", false);
                else if (!was) Both(p.Key, "OnCollisionEnter", true);
            }
            foreach (var p in pairs.Where(p => p.Value && !now.ContainsKey(p.Key) && p.Key.Item1.Live && p.Key.Item2.Live).ToList())
                Both(p.Key, "OnTriggerExit", false);
            pairs.Clear();
            foreach (var p in now) pairs[p.Key] = p.Value;
        }

        static void Both((Collider a, Collider b) pair, string message, bool collision)
        {
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                Tell(self.gameObject, message, collision ? new Collision { collider = other } : (object)other);
        }

        // sends the message to every script on the object
        internal static void Tell(GameObject go, string message, object arg)
        {
            foreach (var s in go.components.OfType<MonoBehaviour>().ToList()) s.Send(message, arg);
        }
    }
}
