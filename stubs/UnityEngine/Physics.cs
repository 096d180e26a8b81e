// Stand-in for the Unity engine (UnityEngine): Physics queries against the collider spheres,
// LayerMask, Collider, Collision, ContactPoint and Rigidbody. No solver: nothing moves by itself.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Cast(origin, 0f, direction, out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray.origin, 0f, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, radius, direction, out hitInfo, maxDistance, layerMask);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = ~0)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Colliders(layerMask))
                if (Vector3.Distance(c.transform.position, position) <= c.radius + radius)
                    found.Add(c);
            return found.ToArray();
        }

        static IEnumerable<Collider> Colliders(int layerMask)
        {
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0)
                    yield return c;
        }

        // Sweeps a sphere of the given radius (0: a ray) and finds the nearest collider sphere it
        // meets. As in Unity, colliders that already hold the start are not hit.
        static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            if (d == Vector3.zero)
                return false;
            bool found = false;
            foreach (Collider c in Colliders(layerMask))
            {
                Vector3 centre = c.transform.position;
                float r = c.radius + radius;
                Vector3 oc = origin - centre;
                float b = Vector3.Dot(oc, d);
                float cc = oc.sqrMagnitude - r * r;
                float disc = b * b - cc;
                if (cc <= 0f || disc < 0f)
                    continue;
                float t = -b - Mathf.Sqrt(disc);
                if (t < 0f || t > maxDistance || (found && t >= hitInfo.distance))
                    continue;
                Vector3 n = (origin + d * t - centre).normalized;
                hitInfo.distance = t;
                hitInfo.normal = n;
                hitInfo.point = centre + n * c.radius;
                hitInfo.collider = c;
                found = true;
            }
            return found;
        }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        // -1 for a layer name that the project does not define.
        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(names, layerName);
        }
    }

    // A sphere of the given radius around its object's position.
    public class Collider : Component
    {
        public bool enabled = true;
        public float radius = 0.5f;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public ContactPoint[] contacts = new ContactPoint[0];
    }

    // Forces change the velocities only (velocity += force / mass).
    public class Rigidbody : Component
    {
        public float mass = 1f;
        public Vector3 velocity;
        public Vector3 angularVelocity;

        public void AddForce(Vector3 force)
        {
            velocity += force / mass;
        }

        public void AddTorque(Vector3 torque)
        {
            angularVelocity += torque / mass;
        }

        // Pushes away from explosionPosition (moved down by upwardsModifier for the direction),
        // falling off to nothing at explosionRadius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f)
        {
            Vector3 pos = transform.position;
            float dist = Vector3.Distance(pos, explosionPosition);
            if (explosionRadius > 0f && dist > explosionRadius)
                return;
            float f = explosionRadius > 0f ? explosionForce * (1f - dist / explosionRadius) : explosionForce;
            Vector3 dir = (pos - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
            AddForce(dir * f);
        }
    }
}
