// Stand-in for Unity's physics (PhysX): colliders as world boxes, raycasts, sphere overlaps, rigidbody motion and the enter messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // The shape in the object's own space as a box; the default is a unit box (the default cube mesh).
        internal virtual void LocalBox(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = new Vector3(1f, 1f, 1f);
        }

        // The axis-aligned world box around the local box as the transform turns, scales and places it.
        internal void WorldBox(out Vector3 min, out Vector3 max)
        {
            LocalBox(out Vector3 c, out Vector3 s);
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = transform.TransformPoint(c + new Vector3(((i & 1) - 0.5f) * s.x, ((i >> 1 & 1) - 0.5f) * s.y, ((i >> 2 & 1) - 0.5f) * s.z));
                min = new Vector3(MathF.Min(min.x, p.x), MathF.Min(min.y, p.y), MathF.Min(min.z, p.z));
                max = new Vector3(MathF.Max(max.x, p.x), MathF.Max(max.y, p.y), MathF.Max(max.z, p.z));
            }
        }

        // The box around a capsule lying along axis dir (0 x, 1 y, 2 z).
        internal static Vector3 CapsuleSize(float radius, float height, int dir)
        {
            float d = 2f * radius, l = MathF.Max(height, d);
            return new Vector3(dir == 0 ? l : d, dir == 1 ? l : d, dir == 2 ? l : d);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = CapsuleSize(radius, height, direction); }
    }

    // No mesh is loaded here: its shape is the default cube mesh, the base unit box.
    public class MeshCollider : Collider
    {
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = CapsuleSize(radius, height, 1); }

        // Moves along the ground at speed units a second; the upward part is dropped, as in Unity.
        // No gravity: there is no ground to stand on.
        public void SimpleMove(Vector3 speed)
        {
            speed.y = 0f;
            transform.position += speed * Time.deltaTime;
        }
    }

    // Mass is taken as 1 and bodies do not turn: a force adds force * fixed step to the velocity, an impulse adds itself.
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += mode == ForceMode.Impulse ? force : force * Time.fixedDeltaTime;
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
        }

        // Pushes away from the explosion (lowered by upwardsModifier), weaker linearly out to the radius, none past it.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode = ForceMode.Force)
        {
            Vector3 at = transform.position;
            float distance = Vector3.Distance(at, explosionPosition);
            if (explosionRadius > 0f && distance > explosionRadius)
                return;
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            AddForce((at - (explosionPosition - new Vector3(0f, upwardsModifier, 0f))).normalized * (explosionForce * falloff), mode);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }

        internal Collision(Collider other) { collider = other; }
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);     // every layer but Ignore Raycast
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // The nearest collider ahead; one the ray starts inside is not met, as in Unity.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            float length = direction.magnitude;
            if (length == 0f)
                return false;
            Vector3 d = direction * (1f / length);
            bool found = false;
            foreach (Collider c in Colliders(layerMask))
            {
                c.WorldBox(out Vector3 min, out Vector3 max);
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                int axis = -1;
                if (!Slab(origin.x, d.x, min.x, max.x, 0, ref near, ref far, ref axis) || !Slab(origin.y, d.y, min.y, max.y, 1, ref near, ref far, ref axis)
                    || !Slab(origin.z, d.z, min.z, max.z, 2, ref near, ref far, ref axis))
                    continue;
                if (near <= 0f || near > maxDistance || (found && near >= hitInfo.distance))
                    continue;
                hitInfo.point = origin + d * near;
                hitInfo.normal = new Vector3(axis == 0 ? -MathF.Sign(d.x) : 0f, axis == 1 ? -MathF.Sign(d.y) : 0f, axis == 2 ? -MathF.Sign(d.z) : 0f);
                hitInfo.distance = near;
                hitInfo.collider = c;
                found = true;
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Colliders(layerMask))
            {
                c.WorldBox(out Vector3 min, out Vector3 max);
                float dx = position.x - Math.Clamp(position.x, min.x, max.x);
                float dy = position.y - Math.Clamp(position.y, min.y, max.y);
                float dz = position.z - Math.Clamp(position.z, min.z, max.z);
                if (dx * dx + dy * dy + dz * dz <= radius * radius)
                    found.Add(c);
            }
            return found.ToArray();
        }

        // One fixed step: rigidbodies move by their velocity, then pairs of colliders on different objects that
        // begin to overlap get OnTriggerEnter (when either is a trigger) or OnCollisionEnter, both sides.
        internal static void Simulate(float dt)
        {
            foreach (GameObject go in GameObject.all)
                if (go.inPlay && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Rigidbody rb)
                            rb.transform.position += rb.velocity * dt;

            List<Collider> all = Colliders(-1);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> begun = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || !Overlap(a, b))
                        continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b)) && !touching.Contains((b, a)))
                        begun.Add((a, b));
                }
            touching = now;

            foreach ((Collider a, Collider b) in begun)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
                    b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    a.gameObject.SendMessage("OnCollisionEnter", new Collision(b), SendMessageOptions.DontRequireReceiver);
                    b.gameObject.SendMessage("OnCollisionEnter", new Collision(a), SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        // A fresh world: no pairs touch.
        internal static void Reset()
        {
            touching.Clear();
        }

        // Enabled colliders on active objects whose layer is in the mask.
        static List<Collider> Colliders(int layerMask)
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in GameObject.all)
                if (go.inPlay && go.activeInHierarchy && (layerMask & 1 << go.layer) != 0)
                    foreach (Component c in go.components)
                        if (c is Collider col && col.enabled)
                            list.Add(col);
            return list;
        }

        static bool Overlap(Collider a, Collider b)
        {
            a.WorldBox(out Vector3 amin, out Vector3 amax);
            b.WorldBox(out Vector3 bmin, out Vector3 bmax);
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
        }

        // Narrows the ray's span [near, far] to one axis of the box; false when the ray misses it.
        static bool Slab(float o, float d, float min, float max, int a, ref float near, ref float far, ref int axis)
        {
            if (d == 0f)
                return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2)
            {
                float t = t1;
                t1 = t2;
                t2 = t;
            }
            if (t1 > near)
            {
                near = t1;
                axis = a;
            }
            far = MathF.Min(far, t2);
            return near <= far;
        }
    }
}
