// Stand-in for Unity's camera, colliders and raycasts: real geometry, no drawing. A perspective camera
// looks down its forward axis; Physics.Raycast hits the nearest active box collider.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }
        /// <summary>
        /// Renders nothing here. Unity's Render draws the camera's view into its target.
        /// </summary>
        public void Render() { }
        public float aspect => (float)Screen.width / Screen.height;
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float HalfHeight(float distance) => orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Ray ScreenPointToRay(Vector3 p)
        {
            float nx = p.x / Screen.width * 2 - 1, ny = p.y / Screen.height * 2 - 1;
            if (orthographic)
            {
                Vector3 o = transform.position + transform.rotation * new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, 0);
                return new Ray(o, transform.forward);
            }
            float h = HalfHeight(1);
            return new Ray(transform.position, transform.rotation * new Vector3(nx * h * aspect, ny * h, 1));
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float h = HalfHeight(local.z);
            if (h == 0) return new Vector3(0, 0, local.z);
            return new Vector3((local.x / (h * aspect) + 1) / 2 * Screen.width, (local.y / h + 1) / 2 * Screen.height, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float nx = p.x / Screen.width * 2 - 1, ny = p.y / Screen.height * 2 - 1, h = HalfHeight(p.z);
            return transform.position + transform.rotation * new Vector3(nx * h * aspect, ny * h, p.z);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        internal virtual bool Intersect(Ray ray, out float distance) { distance = 0; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
            }
        }
        // Slab test against the box's world bounds (the game's boxes are not rotated).
        internal override bool Intersect(Ray ray, out float distance)
        {
            Bounds b = bounds;
            float tmin = 0, tmax = float.MaxValue;
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
                if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) (t1, t2) = (t2, t1);
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            distance = tmin;
            return true;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, Mathf.Infinity);
        /// <summary>
        /// A ray that starts inside a box hits it here at distance 0. Unity's raycast does not
        /// detect colliders that contain its origin. Layers and triggers play no part here.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            float best = maxDistance;
            bool found = false;
            foreach (var go in Engine.Objects.ToArray())
            {
                if (!go || !go.activeInHierarchy) continue;
                foreach (var c in go.GetComponents<Collider>())
                    if (c.enabled && c.Intersect(ray, out float d) && d <= best)
                    {
                        best = d; found = true;
                        hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
                    }
            }
            return found;
        }
    }
}
