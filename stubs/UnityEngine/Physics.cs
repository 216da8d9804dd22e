// Stand-in for Unity's physics and camera, top-down on the x/z plane: a SphereCollider is a disc of
// its radius times the larger of its object's world x and z scale; a Rigidbody's velocity moves its
// object each frame; a pair of enabled colliders, one of them with a Rigidbody, that starts to
// overlap calls OnTriggerEnter on both objects. The camera is orthographic and looks down -Y.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual float WorldRadius { get { return 0; } }

        internal bool Live { get { return enabled && !destroyed && go.activeInHierarchy; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
            }
        }
    }

    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;

        public void AddForce(Vector3 _force, ForceMode _mode)
        {
            velocity = velocity + _force * (_mode == ForceMode.Impulse ? 1 : Time.deltaTime) / mass;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;

        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> LiveColliders()
        {
            return Engine.SceneObjects().SelectMany(go => go.components).OfType<Collider>().Where(c => c.Live).ToList();
        }

        static bool Overlap(Collider _a, Collider _b)
        {
            Vector3 d = _a.transform.position - _b.transform.position;
            float r = _a.WorldRadius + _b.WorldRadius;
            return d.x * d.x + d.z * d.z < r * r;
        }

        internal static void Step()
        {
            foreach (Rigidbody body in Engine.SceneObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<Rigidbody>().ToList())
            {
                // Only velocity moves bodies here, with no gravity, drag or angularVelocity
                // applied, whereas Unity's Rigidbody falls under gravity by default.
                body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
            }

            List<Collider> colliders = LiveColliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // isTrigger is not checked, so any such overlap sends OnTriggerEnter, while
                    // Unity sends it only when at least one of the two colliders is a trigger.
                    if ((a.rigidbody == null && b.rigidbody == null) || !Overlap(a, b))
                    {
                        continue;
                    }
                    (Collider, Collider) pair = a.id < b.id ? (a, b) : (b, a);
                    now.Add(pair);
                    if (!touching.Contains(pair))
                    {
                        entered.Add(pair);
                    }
                }
            }
            touching = now;
            foreach ((Collider a, Collider b) in entered.Where(e => e.Item1.Live && e.Item2.Live).ToList())
            {
                Trigger(a, b);
                Trigger(b, a);
            }
        }

        static void Trigger(Collider _self, Collider _other)
        {
            foreach (MonoBehaviour mb in _self.go.components.OfType<MonoBehaviour>().Where(m => m.enabled).ToList())
            {
                Engine.Send(mb, "OnTriggerEnter", _other);
            }
        }

        public static RaycastHit[] RaycastAll(Ray _ray, float _distance)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in LiveColliders())
            {
                Vector3 d = c.transform.position - _ray.origin;
                float r = c.WorldRadius;
                // The ray's direction is ignored: each ray is taken to point down -Y and distance
                // is the drop in height, while Unity casts along the direction.
                float distance = _ray.origin.y - c.transform.position.y;
                if (d.x * d.x + d.z * d.z <= r * r && distance <= _distance)
                {
                    hits.Add(new RaycastHit { collider = c, distance = distance });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Ray _ray, out RaycastHit _hit, float _distance)
        {
            RaycastHit[] hits = RaycastAll(_ray, _distance);
            _hit = hits.FirstOrDefault();
            return hits.Length > 0;
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5;

        public static Camera main
        {
            // The camera's enabled flag is not checked here, while Unity returns only an enabled
            // camera tagged MainCamera.
            get { return (Camera)Engine.SceneObjects().Where(go => go.tag == "MainCamera" && go.activeInHierarchy).Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        /// <summary>A screen pixel (y from the bottom) to a ray straight down from the camera.</summary>
        public Ray ScreenPointToRay(Vector3 _screenPoint)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 p = transform.position;
            return new Ray
            {
                origin = new Vector3(p.x + (_screenPoint.x - Screen.width * 0.5f) * unit, p.y, p.z + (_screenPoint.y - Screen.height * 0.5f) * unit),
                direction = new Vector3(0, -1, 0)
            };
        }
    }
}
