// Stand-in for the Unity engine's physics and camera (Rigidbody, colliders, Physics.Raycast, Camera).
// Bodies move by velocity and gravity; contacts are not simulated: the host delivers them.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        const float FixedStep = 0.02f;
        public Vector3 velocity;
        public float mass = 1, maxAngularVelocity = 7;
        public bool useGravity = true, isKinematic;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (FixedStep / mass); break;
                case ForceMode.Acceleration: velocity += force * FixedStep; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        internal override void Step(float scaled, float real)
        {
            if (isKinematic) return;
            if (useGravity) velocity += new Vector3(0, -9.81f, 0) * scaled;
            transform.position += velocity * scaled;
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }
        public Collision(GameObject other) { gameObject = other; }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        internal virtual bool Hit(Ray ray, out float distance, out Vector3 normal) { distance = 0; normal = Vector3.zero; return false; }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override bool Hit(Ray ray, out float distance, out Vector3 normal)
        {
            // The sphere is centred on the transform's position here. Unity's SphereCollider also
            // has a center offset that moves it.
            Vector3 c = transform.position, s = transform.lossyScale, oc = ray.origin - c;
            float r = radius * Math.Max(s.x, Math.Max(s.y, s.z));
            float b = Vector3.Dot(oc, ray.direction), d = b * b - (Vector3.Dot(oc, oc) - r * r);
            distance = -b - (float)Math.Sqrt(Math.Max(d, 0));
            if (distance < 0) distance = 0;
            normal = (ray.origin + ray.direction * distance - c).normalized;
            // A ray that starts inside the sphere counts as a hit at distance 0 here. Unity's
            // Physics.Raycast does not report a collider that contains the ray's origin.
            return d >= 0 && -b + Math.Sqrt(d) >= 0;
        }
    }

    /// <summary>With no mesh here, a box the size of its object's scale.</summary>
    public class MeshCollider : Collider
    {
        internal override bool Hit(Ray ray, out float distance, out Vector3 normal)
        {
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 o = inv * (ray.origin - transform.position), d = inv * ray.direction, h = transform.lossyScale / 2;
            float near = float.MinValue, far = float.MaxValue;
            Vector3 n = Vector3.zero;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z) };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f)
                {
                    if (Math.Abs(os[i]) > hs[i]) { distance = 0; normal = n; return false; }
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                if (Math.Min(t1, t2) > near)
                {
                    near = Math.Min(t1, t2);
                    n = new Vector3(i == 0 ? 1 : 0, i == 1 ? 1 : 0, i == 2 ? 1 : 0) * (ds[i] > 0 ? -1 : 1);
                }
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = Math.Max(near, 0);
            normal = transform.rotation * n;
            // An origin inside the box is likewise a hit at distance 0 here, unlike Unity, where a
            // raycast skips colliders it starts inside.
            return near <= far && far >= 0;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit();
            bool found = false;
            foreach (var c in Engine.components.OfType<Collider>().Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0).ToList())
            {
                float d;
                Vector3 n;
                if (c.Hit(ray, out d, out n) && d <= maxDistance && (!found || d < hit.distance))
                {
                    found = true;
                    hit = new RaycastHit { collider = c, distance = d, normal = n, point = ray.origin + ray.direction * d };
                }
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        }
    }

    /// <summary>A perspective camera looking along its transform's forward.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60, orthographicSize = 5;
        public Color backgroundColor;

        public static Camera main
        {
            get { return Engine.components.OfType<Camera>().FirstOrDefault(c => c.Live && c.enabled && c.tag == "MainCamera"); }
        }

        Vector3 Local(Vector3 screen, float depth)
        {
            float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * depth, w = h * Screen.width / Screen.height;
            return new Vector3((screen.x / Screen.width * 2 - 1) * w, (screen.y / Screen.height * 2 - 1) * h, depth);
        }

        public Ray ScreenPointToRay(Vector3 screen) { return new Ray(transform.position, transform.rotation * Local(screen, 1)); }

        /// <summary>The point at screen.z in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 screen) { return transform.position + transform.rotation * Local(screen, screen.z); }

        /// <summary>Where the camera sees a world point, in pixels; z is its depth before the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (world - transform.position), edge = Local(new Vector3(Screen.width, Screen.height, 0), p.z);
            return new Vector3((p.x / edge.x + 1) / 2 * Screen.width, (p.y / edge.y + 1) / 2 * Screen.height, p.z);
        }
    }
}
