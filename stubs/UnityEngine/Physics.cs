// Stand-in for UnityEngine's physics types that the scripts call: Rigidbody, Collider, BoxCollider,
// Collision, Physics.Raycast, RaycastHit and LayerMask. No bodies are simulated: a raycast hits the
// scene's active box colliders, each turned with its object. It is not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        /// <summary>
        /// Only a stored value in this stub: nothing moves the object by velocity or
        /// angularVelocity, unlike Unity, which simulates the body.
        /// </summary>
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public float mass = 1f;

        /// <summary>A force over one physics step of Time.fixedDeltaTime.</summary>
        public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        internal virtual bool Raycast(Vector3 origin, Vector3 direction, out float distance) { distance = 0; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds { get { return Bounds.InWorld(transform, new Bounds(center, size)); } }

        /// <summary>The slab test in the box's own space; the ray's parameter is the world distance.</summary>
        internal override bool Raycast(Vector3 origin, Vector3 direction, out float distance)
        {
            Vector3 o = transform.InverseTransformPoint(origin);
            Vector3 d = transform.InverseTransformPoint(origin + direction) - o;
            Vector3 lo = center - size * 0.5f, hi = center + size * 0.5f;
            float near = float.MinValue, far = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, los = { lo.x, lo.y, lo.z }, his = { hi.x, hi.y, hi.z };
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f)
                {
                    if (os[i] < los[i] || os[i] > his[i]) return false;
                    continue;
                }
                float t1 = (los[i] - os[i]) / ds[i], t2 = (his[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || far < 0) return false;
            // A ray that starts inside the box gives a hit at distance 0 here, whereas Unity's
            // raycasts do not detect a collider that contains the origin.
            distance = Math.Max(near, 0f);
            return true;
        }
    }

    public struct ContactPoint
    {
        public Collider otherCollider;
    }

    public class Collision
    {
        public ContactPoint[] contacts;
        public Collision(params ContactPoint[] contacts) { this.contacts = contacts; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            direction = direction.normalized;
            foreach (var c in Object.FindObjectsOfType<Collider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                if (c.Raycast(origin, direction, out float distance) && distance <= maxDistance && distance < hitInfo.distance)
                    hitInfo = new RaycastHit { point = origin + direction * distance, distance = distance, collider = c };
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }
    }

    public static class LayerMask
    {
        /// <summary>
        /// A fixed table in this stub; Unity reads layer names from the project's settings.
        /// </summary>
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
            { "Terrain", 8 }, { "Street", 9 }
        };

        public static int NameToLayer(string layerName) { return layers.TryGetValue(layerName, out int layer) ? layer : -1; }
    }
}
