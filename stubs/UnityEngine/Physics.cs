// Stand-in for Unity's physics: sphere colliders, rigidbodies falling onto a flat ground at y = 0,
// trigger enters, raycasts, overlap queries, layers and the pairs of them that never touch, and a
// flat navmesh on the ground.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
        public bool enabled = true;
    }

    public class SphereCollider : Collider { }

    /// <summary>
    /// Only two modes exist here; Unity's ForceMode also has Acceleration and VelocityChange.
    /// </summary>
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity = velocity + (mode == ForceMode.Impulse ? force / mass : force * Engine.FrameTime / mass);
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { return collider.transform; } }
    }

    public struct LayerMask
    {
        public int value;
        static Dictionary<string, int> names = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        public static int NameToLayer(string layerName) { return names.TryGetValue(layerName, out int i) ? i : -1; }
        // Host: a user layer, as set in the project's tag manager.
        public static void AddLayer(string layerName, int layer) { names[layerName] = layer; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            foreach ((int, int) pair in new[] { (layer1, layer2), (layer2, layer1) })
                if (ignore) ignored.Add(pair); else ignored.Remove(pair);
        }

        static List<Collider> Colliders()
        {
            return Engine.Active().SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled).ToList();
        }

        /// <summary>
        /// Only OnTriggerEnter is sent, once when a pair starts to overlap. Unity also sends
        /// OnTriggerStay and OnTriggerExit, which this stub never does. Unity also needs a
        /// rigidbody on one side of a trigger pair, which is not checked here.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Engine.Active().SelectMany(g => g.components).OfType<Rigidbody>().ToList())
            {
                if (rb.useGravity) rb.velocity = rb.velocity + gravity * dt;
                Vector3 p = rb.transform.position + rb.velocity * dt;
                if (rb.useGravity && p.y <= 0f)
                {
                    p.y = 0f;
                    if (rb.velocity.y < 0) rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
                }
                rb.transform.position = p;
            }
            List<Collider> all = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!(a.isTrigger || b.isTrigger) || a.transform.root == b.transform.root) continue;
                    if (ignored.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
                    float r = a.radius + b.radius;
                    if ((a.transform.position - b.transform.position).sqrMagnitude > r * r) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    foreach (Component c in a.gameObject.components.ToList()) Engine.Send(c, "OnTriggerEnter", b);
                    foreach (Component c in b.gameObject.components.ToList()) Engine.Send(c, "OnTriggerEnter", a);
                }
            touching = now;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            Vector3 d = direction.normalized;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 m = origin - c.transform.position;
                float b = Vector3.Dot(m, d), q = m.sqrMagnitude - c.radius * c.radius;
                if (q <= 0f) continue;
                float disc = b * b - q;
                if (b > 0f || disc < 0f) continue;
                float t = -b - (float)Math.Sqrt(disc);
                if (t <= maxDistance && t < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = c, distance = t, point = origin + d * t };
            }
            return hitInfo.collider != null;
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask)
        {
            int n = 0;
            foreach (Collider c in Colliders())
            {
                if (n == results.Length) break;
                float r = radius + c.radius;
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && (c.transform.position - position).sqrMagnitude <= r * r)
                    results[n++] = c;
            }
            return n;
        }
    }
}

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        // The navmesh is the whole flat ground at y = 0.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            // This stub ignores areaMask, whereas Unity only samples the areas in that mask.
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
            return Math.Abs(sourcePosition.y) <= maxDistance;
        }
    }
}
