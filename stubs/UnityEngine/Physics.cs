// Stand-in for Unity's physics and camera (Rigidbody, Collider, SphereCollider, Collision, Physics,
// Camera): plain motion and sphere overlaps, no collision response. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        Vector3 _force, _torque;

        public Vector3 velocity, angularVelocity;
        public float mass = 1, drag, angularDrag = 0.05f;
        /// <summary>Turning resistance about the body's own axes; Unity works it out from the colliders' shapes.</summary>
        public Vector3 inertiaTensor = Vector3.one;
        public bool useGravity = true, isKinematic;

        public void AddForce(Vector3 force)
        {
            _force += force;
        }

        public void AddRelativeForce(Vector3 force)
        {
            _force += transform.TransformDirection(force);
        }

        public void AddTorque(Vector3 torque)
        {
            _torque += torque;
        }

        public void AddRelativeTorque(Vector3 torque)
        {
            _torque += transform.TransformDirection(torque);
        }

        internal void Step(float dt)
        {
            Vector3 force = _force, torque = _torque;
            _force = _torque = Vector3.zero;
            if (isKinematic)
                return;
            velocity += (force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
            Vector3 local = transform.InverseTransformDirection(torque);
            angularVelocity += transform.TransformDirection(new Vector3(local.x / inertiaTensor.x, local.y / inertiaTensor.y, local.z / inertiaTensor.z)) * dt;
            velocity *= Mathf.Clamp01(1 - drag * dt);
            angularVelocity *= Mathf.Clamp01(1 - angularDrag * dt);
            transform.position += velocity * dt;
            if (angularVelocity != Vector3.zero)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    /// <summary>A plain collider only carries enabled and takes no part in physics.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Bounds bounds
        {
            get { return new Bounds { center = WorldCenter }; }
        }

        internal virtual Vector3 WorldCenter
        {
            get { return transform.position; }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 WorldCenter
        {
            get { return transform.TransformPoint(center); }
        }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal Rigidbody Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var body = t.gameObject.GetComponent<Rigidbody>();
                    if (body != null)
                        return body;
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Empty here: Unity's Collision carries the other collider, the contact points and the
    /// relative velocity, so a handler that reads them gets nothing from this stub.
    /// </summary>
    public class Collision
    {
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static HashSet<(SphereCollider, SphereCollider)> _touching = new HashSet<(SphereCollider, SphereCollider)>();

        static List<SphereCollider> Spheres()
        {
            return Host.FindAll(typeof(SphereCollider)).Cast<SphereCollider>().Where(c => c.enabled).ToList();
        }

        internal static void Clear()
        {
            _touching.Clear();
        }

        /// <summary>Moves the bodies, then sends the trigger and collision messages of spheres that began or ceased to overlap.</summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Host.FindAll(typeof(Rigidbody)).Cast<Rigidbody>())
                body.Step(dt);

            List<SphereCollider> spheres = Spheres();
            var shapes = spheres.Select(c => (body: c.Body, center: c.WorldCenter, radius: c.WorldRadius)).ToArray();
            var now = new HashSet<(SphereCollider, SphereCollider)>();
            for (int i = 0; i < spheres.Count; i++)
            {
                for (int j = i + 1; j < spheres.Count; j++)
                {
                    var (a, b) = (shapes[i], shapes[j]);
                    if (((object)a.body == null && (object)b.body == null) || a.body == b.body)
                        continue;
                    float reach = a.radius + b.radius;
                    if ((a.center - b.center).sqrMagnitude < reach * reach)
                        now.Add((spheres[i], spheres[j]));
                }
            }
            foreach ((SphereCollider a, SphereCollider b) in now.Where(p => !_touching.Contains(p)).ToList())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Host.Send(a.gameObject, "OnTriggerEnter", b);
                    Host.Send(b.gameObject, "OnTriggerEnter", a);
                }
                else
                {
                    Host.Send(a.gameObject, "OnCollisionEnter", new Collision());
                    Host.Send(b.gameObject, "OnCollisionEnter", new Collision());
                }
            }
            // Only trigger pairs get an exit message here; a non-trigger pair that stops
            // overlapping sends nothing, unlike Unity, which sends OnCollisionExit, and this stub
            // sends no Stay messages for pairs that keep touching.
            foreach ((SphereCollider a, SphereCollider b) in _touching.Where(p => !now.Contains(p)).ToList())
            {
                if ((a.isTrigger || b.isTrigger) && spheres.Contains(a) && spheres.Contains(b))
                {
                    Host.Send(a.gameObject, "OnTriggerExit", b);
                    Host.Send(b.gameObject, "OnTriggerExit", a);
                }
            }
            _touching = now;
        }

        /// <summary>The distance along the ray to the sphere's surface, or -1 when it misses or starts inside.</summary>
        static float Hit(Ray ray, SphereCollider c)
        {
            Vector3 to = c.WorldCenter - ray.origin;
            float along = Vector3.Dot(to, ray.direction);
            float r = c.WorldRadius;
            float miss = to.sqrMagnitude - along * along;
            if (along < 0 || miss > r * r || to.sqrMagnitude <= r * r)
                return -1;
            return along - (float)Math.Sqrt(r * r - miss);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (SphereCollider c in Spheres())
            {
                float d = Hit(ray, c);
                if (d >= 0 && d <= maxDistance && d < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d };
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Spheres().Where(c => Vector3.Distance(c.WorldCenter, position) <= radius + c.WorldRadius).ToArray<Collider>();
        }
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public float orthographicSize = 5, fieldOfView = 60;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return Host.FindAll(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
        }

        float Tan
        {
            get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); }
        }

        float Aspect
        {
            get { return Screen.width / (float)Screen.height; }
        }

        /// <summary>
        /// This stub maps the point across the whole screen and ignores rect and orthographicSize;
        /// Unity's ScreenPointToRay works within the camera's viewport rect and casts parallel rays
        /// for an orthographic camera.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            var local = new Vector3((position.x / Screen.width * 2 - 1) * Tan * Aspect, (position.y / Screen.height * 2 - 1) * Tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        /// <summary>
        /// Likewise ignores rect, whereas Unity gives screen positions within the camera's viewport
        /// rect.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformDirection(position - transform.position);
            return new Vector3(
                (local.x / (local.z * Tan * Aspect) + 1) / 2 * Screen.width,
                (local.y / (local.z * Tan) + 1) / 2 * Screen.height,
                local.z);
        }
    }
}
