// Stand-in for Unity's physics queries (UnityEngine.PhysicsModule): Physics.Raycast against enabled mesh
// colliders (the mesh's triangles in world space, front faces only) and sphere colliders, nearest hit
// first, with layer masks; box colliders are never hit. Also LayerMask and the collider components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Vector2 textureCoord;
        public int triangleIndex;
        public Collider collider;
        public Transform transform => collider?.transform;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        internal virtual bool Cast(Ray ray, float maxDistance, out RaycastHit hit) { hit = default; return false; }
    }

    /// <summary>
    /// Box colliders never report a hit in this stub because the base Cast always returns false,
    /// whereas Unity's Physics.Raycast does hit enabled box colliders.
    /// </summary>
    public class BoxCollider : Collider { }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override bool Cast(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            Vector3 s = transform.lossyScale, c = transform.TransformPoint(center);
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction), disc = b * b - (Vector3.Dot(oc, oc) - r * r);
            if (disc < 0) return false;
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0 || t > maxDistance) return false;
            hit.point = ray.GetPoint(t);
            hit.normal = (hit.point - c).normalized;
            hit.distance = t;
            hit.triangleIndex = -1;
            return true;
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        Mesh CurrentMesh => sharedMesh ?? GetComponent<MeshFilter>()?.sharedMesh;

        public Bounds bounds
        {
            get
            {
                Matrix4x4 m = transform.localToWorldMatrix;
                var points = CurrentMesh.vertices.Select(m.MultiplyPoint3x4).ToArray();
                return new Bounds
                {
                    min = points.Aggregate(points[0], Vector3.Min),
                    max = points.Aggregate(points[0], Vector3.Max)
                };
            }
        }

        internal override bool Cast(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            Mesh mesh = CurrentMesh;
            if (mesh == null) return false;
            Matrix4x4 m = transform.localToWorldMatrix;
            Vector3[] v = mesh.vertices.Select(m.MultiplyPoint3x4).ToArray();
            int[] tris = mesh.triangles;
            float best = maxDistance;
            bool found = false;
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                Vector3 a = v[tris[i]], e1 = v[tris[i + 1]] - a, e2 = v[tris[i + 2]] - a;
                Vector3 n = Vector3.Cross(e1, e2);
                if (Vector3.Dot(ray.direction, n) >= 0) continue; // back face or parallel
                Vector3 p = Vector3.Cross(ray.direction, e2);
                float det = Vector3.Dot(e1, p);
                Vector3 s = ray.origin - a;
                float u = Vector3.Dot(s, p) / det;
                if (u < 0 || u > 1) continue;
                Vector3 q = Vector3.Cross(s, e1);
                float w = Vector3.Dot(ray.direction, q) / det;
                if (w < 0 || u + w > 1) continue;
                float t = Vector3.Dot(e2, q) / det;
                if (t < 0 || t > best) continue;
                best = t;
                found = true;
                hit.point = ray.GetPoint(t);
                hit.normal = n.normalized;
                hit.distance = t;
                hit.triangleIndex = i / 3;
                if (mesh.uv != null && mesh.uv.Length == mesh.vertices.Length)
                {
                    Vector2 t0 = mesh.uv[tris[i]], t1 = mesh.uv[tris[i + 1]], t2 = mesh.uv[tris[i + 2]];
                    hit.textureCoord = t0 * (1 - u - w) + t1 * u + t2 * w;
                }
            }
            return found;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            bool found = false;
            foreach (GameObject go in Engine.ActiveObjects())
            {
                if ((layerMask & (1 << go.layer)) == 0) continue;
                foreach (Collider c in go.components.OfType<Collider>())
                {
                    if (!c.enabled || !c.Cast(ray, found ? hitInfo.distance : maxDistance, out RaycastHit hit)) continue;
                    hit.collider = c;
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

        public static int NameToLayer(string name)
        {
            // A name that is not yet known is given the next free number, starting at 8 after
            // "Default", and is kept for later calls, unlike Unity, where NameToLayer returns -1
            // for a layer that is not defined in the project settings.
            if (!layers.TryGetValue(name, out int layer)) layers[name] = layer = 7 + layers.Count;
            return layer;
        }

        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (mask, n) => mask | (1 << NameToLayer(n)));
    }
}
