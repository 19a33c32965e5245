// Stand-in for Unity's physics, plainly: Rigidbody velocity and AddForce move the body, a body with
// gravity falls until its collider rests on a non-trigger collider (resting, it loses its sideways
// speed to friction), OnTriggerEnter / OnCollisionEnter are sent when two enabled colliders' world
// boxes start to overlap (one with a Rigidbody), and Physics.Raycast tests enabled colliders' boxes
// with layer masks. Layers come from one fixed table.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names = new string[32];
        static LayerMask()
        {
            string[] table = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
                "Player", "Enemy", "Terrain", "Wall", "Object", "SceneObject", "3DUI" };
            Array.Copy(table, names, table.Length);
        }
        public int value;
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? names[layer] ?? string.Empty : string.Empty;
        public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l);
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        public bool freezeRotation;
        public RigidbodyConstraints constraints;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                // Force and Acceleration change velocity at once here, scaled by fixedDeltaTime,
                // so velocity read right after AddForce already shows it; Unity applies forces
                // during the next physics step.
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
        public void MovePosition(Vector3 p) => transform.position = p;
        public void Sleep() => velocity = Vector3.zero;
        public void WakeUp() { }
    }

    public class Collider : Component
    {
        [SerializeField] internal bool enabledField = true;
        public bool isTrigger;
        public bool enabled { get => enabledField; set => enabledField = value; }
        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();
        internal virtual Bounds LocalBox => new Bounds(Vector3.zero, Vector3.one);
        /// <summary>The world box: the local box's corners through the transform.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBox;
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    var corner = new Vector3(i % 2 == 0 ? local.min.x : local.max.x, i / 2 % 2 == 0 ? local.min.y : local.max.y, i / 4 == 0 ? local.min.z : local.max.z);
                    Vector3 w = transform.TransformPoint(corner);
                    min = Vector3.Min(min, w);
                    max = Vector3.Max(max, w);
                }
                return new Bounds((min + max) / 2, max - min);
            }
        }
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            if (!bounds.IntersectRay(ray, out float d) || d > maxDistance) return false;
            // The hit's normal is never set here and stays zero, while Unity gives the surface
            // normal at the hit point.
            hitInfo = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d) };
            return true;
        }
        internal bool Live => enabledField && !destroyed && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Bounds LocalBox => new Bounds(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Bounds LocalBox => new Bounds(center, Vector3.one * radius * 2);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;
        /// <summary>The axis of the height: 0 x, 1 y, 2 z.</summary>
        public int direction = 1;
        internal override Bounds LocalBox
        {
            get
            {
                Vector3 size = Vector3.one * radius * 2;
                size[direction] = Math.Max(height, radius * 2);
                return new Bounds(center, size);
            }
        }
    }

    public class MeshCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Bounds LocalBox => new Bounds(center, size);
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }

    public class ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> activeColliders = new List<Collider>();
        static int collidersVersion = -1, collidersFrame = -1;

        /// <summary>The enabled colliders of active objects; the objects' colliders are gathered again
        /// when objects appear, change activation or go, and each frame.</summary>
        static List<Collider> LiveColliders()
        {
            if (collidersVersion != EngineLoop.version || collidersFrame != Time.frameCount)
            {
                activeColliders = EngineLoop.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().ToList();
                collidersVersion = EngineLoop.version;
                collidersFrame = Time.frameCount;
            }
            return activeColliders.Where(c => c.enabled).ToList();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction) => Raycast(new Ray(origin, direction), out _, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(new Ray(origin, direction), out _, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(new Ray(origin, direction), out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        public static bool Raycast(Ray ray) => Raycast(ray, out _, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        /// <summary>The nearest enabled collider whose box the ray meets within the distance, on the mask's layers; triggers too.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool hit = false;
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & 1 << c.gameObject.layer) == 0) continue;
                if (c.Raycast(ray, out RaycastHit h, maxDistance) && (!hit || h.distance < hitInfo.distance))
                {
                    hitInfo = h;
                    hit = true;
                }
            }
            return hit;
        }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) =>
            LiveColliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0)
                .Select(c => c.Raycast(ray, out RaycastHit h, maxDistance) ? h : default)
                .Where(h => h.collider != null).OrderBy(h => h.distance).ToArray();

        /// <summary>Moves the bodies and sends the enter messages; the UI layer's colliders only answer raycasts.</summary>
        internal static void Step(float dt)
        {
            int ui = LayerMask.NameToLayer("UI");
            List<Collider> colliders = LiveColliders().Where(c => c.gameObject.layer != ui).ToList();
            var solid = colliders.Where(c => !c.isTrigger && (c.attachedRigidbody == null || c.attachedRigidbody.isKinematic)).ToList();
            // The step here uses only velocity, gravity and position constraints: drag, mass,
            // angularVelocity and rotation are never applied, unlike Unity, where drag slows the
            // body and angular velocity turns it.
            foreach (Rigidbody body in colliders.Select(c => c.attachedRigidbody).Where(b => b != null && !b.isKinematic).Distinct().ToList())
            {
                if (body.useGravity) body.velocity += gravity * dt;
                Vector3 v = body.velocity;
                if ((body.constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
                if ((body.constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
                if ((body.constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
                body.transform.position += v * dt;
                foreach (Collider own in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body))
                    foreach (Collider other in solid)
                        PushOut(body, own, other);
            }
            var now = new HashSet<(Collider, Collider)>();
            Bounds[] boxes = colliders.Select(c => c.bounds).ToArray();
            Rigidbody[] bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (ra == null && rb == null || ra == rb) continue;
                    if (!boxes[i].Intersects(boxes[j]) || !a.Live || !b.Live) continue;
                    now.Add((a, b));
                    // Only enter messages exist in this stub: OnTriggerStay, OnTriggerExit,
                    // OnCollisionStay and OnCollisionExit are never sent, while Unity sends them.
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Notify(a, "OnTriggerEnter", b);
                        Notify(b, "OnTriggerEnter", a);
                    }
                    else
                    {
                        // Unlike Unity, where a kinematic body meeting a static or another
                        // kinematic collider gets no collision message, this stub sends
                        // OnCollisionEnter for any non-trigger pair that has a Rigidbody on either
                        // side.
                        Vector3 rel = (ra == null ? Vector3.zero : ra.velocity) - (rb == null ? Vector3.zero : rb.velocity);
                        // The single contact point is the midpoint of the two boxes' centres and
                        // its normal stays zero; Unity reports the real contact points and
                        // normals.
                        var point = new ContactPoint { point = (a.bounds.center + b.bounds.center) / 2 };
                        Notify(a, "OnCollisionEnter", new Collision { collider = b, relativeVelocity = rel, contacts = new[] { point } });
                        Notify(b, "OnCollisionEnter", new Collision { collider = a, relativeVelocity = -rel, contacts = new[] { point } });
                    }
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        /// <summary>Moves the body out of a solid collider along the shallower of x and y.</summary>
        static void PushOut(Rigidbody body, Collider own, Collider other)
        {
            if (other.gameObject == own.gameObject || !other.Live || !own.Live) return;
            Bounds a = own.bounds, b = other.bounds;
            if (!a.Intersects(b)) return;
            float up = b.max.y - a.min.y, down = a.max.y - b.min.y, right = b.max.x - a.min.x, left = a.max.x - b.min.x;
            float dy = up < down ? up : -down, dx = right < left ? right : -left;
            if (Math.Abs(dy) <= Math.Abs(dx))
            {
                body.transform.position += new Vector3(0, dy, 0);
                if (dy > 0 && body.velocity.y < 0 || dy < 0 && body.velocity.y > 0) body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
                // Resting on it, the body loses sideways speed as on the default physics material (friction 0.6).
                if (dy > 0) body.velocity = Vector3.MoveTowards(body.velocity, new Vector3(0, body.velocity.y, 0), 0.6f * -gravity.y * Time.deltaTime);
            }
            else
            {
                body.transform.position += new Vector3(dx, 0, 0);
                body.velocity = new Vector3(0, body.velocity.y, body.velocity.z);
            }
        }

        static void Notify(Collider c, string message, object arg)
        {
            var targets = new List<GameObject> { c.gameObject };
            Rigidbody body = c.attachedRigidbody;
            if (body != null && body.gameObject != c.gameObject) targets.Add(body.gameObject);
            foreach (GameObject go in targets)
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                    if (!mb.destroyed && go.activeInHierarchy) Messages.Send(mb, message, arg);
        }
    }
}
