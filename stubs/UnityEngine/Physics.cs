// Stand-in for Unity's engine: colliders as axis-aligned boxes from their transforms, ray casts with
// layer masks, rigidbodies moved by their velocity under gravity, and the contact messages the host sends.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class PhysicMaterial : Object
    {
        public float staticFriction = 0.6f;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material = new PhysicMaterial();

        /// <summary>The local box this collider covers before the transform's scale.</summary>
        internal virtual Bounds LocalBox() { return new Bounds(Vector3.zero, Vector3.one); }

        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBox();
                Vector3 s = transform.lossyScale;
                // Rotation is left out of the size, which is only the local size times the
                // absolute scale, so a rotated collider keeps its unrotated box. Unity's bounds
                // encloses the rotated shape.
                Vector3 size = Vector3.Scale(local.size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
                return new Bounds(transform.TransformPoint(local.center), size);
            }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!Physics.Intersect(bounds, ray.origin, ray.direction, out float distance, out Vector3 normal) || distance > maxDistance) return false;
            hitInfo = new RaycastHit { point = ray.GetPoint(distance), normal = normal, distance = distance, collider = this };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Bounds LocalBox() { return new Bounds(center, size); }
    }

    /// <summary>
    /// A mesh collider here covers the unit cube scaled by its transform whatever the mesh, and
    /// convex changes nothing. Unity tests against the mesh.
    /// </summary>
    public class MeshCollider : Collider
    {
        public bool convex;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public float drag;
        public bool isKinematic;
        public Vector3 centerOfMass;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }
        /// <summary>
        /// The position is ignored, so no torque results, unlike Unity.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force, ForceMode.Force); }
        /// <summary>
        /// The point is ignored and the linear velocity comes back, since no spin is kept.
        /// </summary>
        public Vector3 GetPointVelocity(Vector3 worldPoint) { return velocity; }

        /// <summary>
        /// Bodies only fall and drift by their velocity: nothing stops them at colliders, unlike
        /// Unity's solver.
        /// </summary>
        internal override void Step(float dt)
        {
            if (isKinematic) return;
            velocity += Physics.gravity * dt;
            velocity *= Mathf.Clamp01(1f - drag * dt);
            transform.position += velocity * dt;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers); }

        /// <summary>The nearest hit among the enabled colliders of active objects on the mask's layers.
        /// A ray that starts inside a collider does not hit it, as in Unity.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            bool found = false;
            foreach (Collider c in Colliders(layerMask))
            {
                if (!Intersect(c.bounds, origin, dir, out float distance, out Vector3 normal)) continue;
                if (distance > maxDistance || (found && distance >= hitInfo.distance)) continue;
                hitInfo = new RaycastHit { point = origin + dir * distance, normal = normal, distance = distance, collider = c };
                found = true;
            }
            return found;
        }

        /// <summary>The enabled colliders of active objects on the mask's layers whose boxes overlap the
        /// given box (taken axis-aligned).</summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask)
        {
            var found = new List<Collider>();
            foreach (Collider c in Colliders(layerMask))
            {
                Bounds b = c.bounds;
                // The orientation argument is ignored and each collider is its axis-aligned
                // bounds, while Unity tests the oriented boxes.
                if (Math.Abs(b.center.x - center.x) < b.extents.x + halfExtents.x && Math.Abs(b.center.y - center.y) < b.extents.y + halfExtents.y
                    && Math.Abs(b.center.z - center.z) < b.extents.z + halfExtents.z) found.Add(c);
            }
            return found.ToArray();
        }

        /// <summary>The enabled colliders of active objects on the mask's layers.</summary>
        static IEnumerable<Collider> Colliders(int layerMask)
        {
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
                    foreach (Collider c in go.GetComponents<Collider>())
                        if (c.enabled) yield return c;
        }

        internal static bool Intersect(Bounds box, Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = 0;
            normal = Vector3.zero;
            float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z };
            float[] min = { box.min.x, box.min.y, box.min.z }, max = { box.max.x, box.max.y, box.max.z };
            if (Enumerable.Range(0, 3).All(i => o[i] > min[i] && o[i] < max[i])) return false;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = 0;
            float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1E-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                float s = -1;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; s = 1; }
                if (t1 > near) { near = t1; axis = i; sign = s; }
                far = Math.Min(far, t2);
                if (near > far) return false;
            }
            if (near < 0) return false;
            distance = near;
            normal = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
            return true;
        }

        /// <summary>Stand-in only: contacts are not simulated; the host reports one. With a trigger among
        /// the two colliders both objects get OnTriggerEnter/Exit, otherwise OnCollisionEnter/Exit.</summary>
        public static void Contact(Collider a, Collider b, bool enter)
        {
            // Neither side needs a Rigidbody here, while Unity sends these messages only when at
            // least one of the two objects has one.
            if (a.isTrigger || b.isTrigger)
            {
                string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
                a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
                b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                string message = enter ? "OnCollisionEnter" : "OnCollisionExit";
                a.gameObject.SendMessage(message, new Collision { collider = b }, SendMessageOptions.DontRequireReceiver);
                b.gameObject.SendMessage(message, new Collision { collider = a }, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public class Collider2D : Component { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics2D
    {
        /// <summary>The nearest 2D box, of an active object, that the ray from origin along direction crosses.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            var result = new RaycastHit2D();
            float best = float.PositiveInfinity;
            Vector3 dir = new Vector3(direction.x, direction.y, 0).normalized;
            // Every layer is searched, including Ignore Raycast, which Unity's default mask leaves
            // out, and box rotation is ignored.
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (BoxCollider2D c in go.GetComponents<BoxCollider2D>())
                {
                    Vector3 s = c.transform.lossyScale;
                    var box = new Bounds(c.transform.position, new Vector3(Math.Abs(c.size.x * s.x), Math.Abs(c.size.y * s.y), 2f));
                    Vector3 start = new Vector3(origin.x, origin.y, c.transform.position.z);
                    bool inside = start.x >= box.min.x && start.x <= box.max.x && start.y >= box.min.y && start.y <= box.max.y;
                    float distance = 0;
                    if (!inside && !Physics.Intersect(box, start, dir, out distance, out Vector3 n)) continue;
                    if (distance < best) { best = distance; result.collider = c; }
                }
            }
            return result;
        }
    }
}
