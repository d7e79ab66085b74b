// Plain stand-in for Unity's physics (not Unity's code): spheres only, no gravity.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // Own Rigidbody or the nearest parent's.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody b = t.GetComponent<Rigidbody>();
                    if (b != null) return b;
                }
                return null;
            }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Max(System.Math.Abs(s.y), System.Math.Abs(s.z)));
        }
    }

    // Describes the other side of a contact: its body's object where it has one, else the collider's.
    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform;
        public float distance;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> ignored = new();
        // Contacts of the last step by collider pair; the value tells a trigger pair.
        static Dictionary<(Collider, Collider), bool> contacts = new();

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (ignore)
            {
                ignored.Add((a, b));
                ignored.Add((b, a));
            }
            else
            {
                ignored.Remove((a, b));
                ignored.Remove((b, a));
            }
        }

        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            // Every layer is searched here, whereas Unity's plain Raycast uses the default raycast
            // layers, which leave out Ignore Raycast.
            return Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity, -1);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask)
        {
            return Raycast(start, end - start, out hit, (end - start).magnitude, layerMask);
        }

        // Nearest sphere on a layer in the mask; one the origin is inside is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit();
            Vector3 d = direction.normalized;
            bool found = false;
            foreach (SphereCollider c in Spheres())
            {
                Vector3 m = origin - c.transform.position;
                float r = c.WorldRadius(), b = Vector3.Dot(m, d), q = b * b - m.sqrMagnitude + r * r;
                if ((layerMask & 1 << c.gameObject.layer) == 0 || m.sqrMagnitude < r * r || q < 0) continue;
                float t = -b - Mathf.Sqrt(q);
                if (t < 0 || t > maxDistance || found && t >= hit.distance) continue;
                hit = new RaycastHit { collider = c, transform = c.transform, distance = t };
                found = true;
            }
            return found;
        }

        internal static void Reset()
        {
            ignored = new();
            contacts = new();
        }

        internal static void Step(float dt)
        {
            // Move the bodies.
            foreach (GameObject go in GameObject.all)
            {
                Rigidbody b = go.GetComponent<Rigidbody>();
                if (b == null || !go.activeInHierarchy) continue;
                ConstantForce f = go.GetComponent<ConstantForce>();
                if (f != null) b.AddForce(f.force);
                if (!b.isKinematic)
                {
                    b.velocity += b.acc * dt + b.dv;
                    go.transform.position += b.velocity * dt;
                }
                b.acc = b.dv = Vector3.zero;
            }

            // Find the contacts and push solids apart.
            var now = new Dictionary<(Collider, Collider), bool>();
            List<SphereCollider> l = Spheres();
            for (int i = 0; i < l.Count; i++)
            {
                for (int j = i + 1; j < l.Count; j++)
                {
                    SphereCollider a = l[i], c = l[j];
                    Rigidbody ra = a.attachedRigidbody, rc = c.attachedRigidbody;
                    if (ra == rc || ignored.Contains((a, c))) continue;
                    Vector3 n = a.transform.position - c.transform.position;
                    float d = n.magnitude, r = a.WorldRadius() + c.WorldRadius();
                    bool trig = a.isTrigger || c.isTrigger;
                    // Non-trigger contacts are recorded whatever the bodies are, so two kinematic
                    // bodies, or a kinematic body and a collider with no body, get OnCollision
                    // messages here, whereas Unity sends none for such pairs.
                    if (d < r || !trig && d <= r + 0.01f) now[(a, c)] = trig;
                    if (trig || d >= r) continue;
                    bool ma = ra != null && !ra.isKinematic, mc = rc != null && !rc.isKinematic;
                    n = n.normalized * ((r - d) * (ma && mc ? 0.5f : 1));
                    if (ma) Push(ra, n, a.WorldRadius());
                    if (mc) Push(rc, -n, c.WorldRadius());
                }
            }

            // Messages: ended contacts, then new ones.
            var old = contacts;
            contacts = now;
            foreach (var e in old)
            {
                if ((!now.TryGetValue(e.Key, out bool t) || t != e.Value) && Live(e.Key.Item1) && Live(e.Key.Item2))
                    Tell(e.Key, e.Value, "Exit");
            }
            foreach (var e in now)
            {
                if (!old.TryGetValue(e.Key, out bool t) || t != e.Value)
                    Tell(e.Key, e.Value, "Enter");
            }
        }

        static List<SphereCollider> Spheres()
        {
            var l = new List<SphereCollider>();
            foreach (GameObject go in GameObject.all)
            {
                if (!go.activeInHierarchy) continue;
                foreach (SphereCollider c in go.GetComponents<SphereCollider>())
                    if (c.enabled) l.Add(c);
            }
            return l;
        }

        // Moves a body by p (away from the other), drops its velocity into the other and gives it
        // the spin of rolling on the other with its sphere's radius.
        static void Push(Rigidbody b, Vector3 p, float radius)
        {
            b.transform.position += p;
            p = p.normalized;
            float v = Vector3.Dot(b.velocity, p);
            if (v < 0) b.velocity -= p * v;
            b.angularVelocity = Vector3.Cross(p, b.velocity) / radius;
        }

        static bool Live(Collider c)
        {
            return Object.IsAlive(c) && c.enabled && c.gameObject.activeInHierarchy;
        }

        static void Tell((Collider, Collider) p, bool trig, string when)
        {
            Send(p.Item1, p.Item2, trig, when);
            Send(p.Item2, p.Item1, trig, when);
        }

        // To the collider's object and, where different, its rigidbody's.
        static void Send(Collider c, Collider other, bool trig, string when)
        {
            string m = (trig ? "OnTrigger" : "OnCollision") + when;
            object v = trig ? other : new Collision { collider = other };
            c.gameObject.SendMessage(m, v, SendMessageOptions.DontRequireReceiver);
            Rigidbody b = c.attachedRigidbody;
            if (b != null && b.gameObject != c.gameObject)
                b.gameObject.SendMessage(m, v, SendMessageOptions.DontRequireReceiver);
        }
    }
}
