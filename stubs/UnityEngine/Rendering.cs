// Stand-in for Unity's meshes, textures and renderers (UnityEngine.CoreModule): Mesh with Unity's sphere
// and cube primitives, CombineMeshes, Texture2D that keeps its pixels (EncodeToPNG writes them), and the
// plain parts that only a renderer would act on (Renderer, Material, Shader, Light, LineRenderer, Animator,
// TextMesh, Sprite), which just hold their values. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only two primitives exist in this stub, whereas Unity's PrimitiveType also has Capsule,
    /// Cylinder, Plane and Quad.
    /// </summary>
    public enum PrimitiveType { Sphere, Cube }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];

        /// <summary>A latitude-longitude sphere with uv, its triangles facing outwards.</summary>
        internal static Mesh Sphere(float radius, int lon = 32, int lat = 16)
        {
            var mesh = new Mesh { name = "Sphere" };
            var v = new List<Vector3>();
            var uv = new List<Vector2>();
            for (int j = 0; j <= lat; j++)
                for (int i = 0; i <= lon; i++)
                {
                    double theta = Math.PI * j / lat, phi = 2 * Math.PI * i / lon;
                    v.Add(new Vector3((float)(Math.Sin(theta) * Math.Cos(phi)), (float)Math.Cos(theta), (float)(Math.Sin(theta) * Math.Sin(phi))) * radius);
                    uv.Add(new Vector2((float)i / lon, 1 - (float)j / lat));
                }
            var t = new List<int>();
            void Add(int a, int b, int c)
            {
                Vector3 n = Vector3.Cross(v[b] - v[a], v[c] - v[a]);
                if (n.magnitude < 1e-9f) return;
                if (Vector3.Dot(n, v[a] + v[b] + v[c]) > 0) t.AddRange(new[] { a, b, c });
                else t.AddRange(new[] { a, c, b });
            }
            for (int j = 0; j < lat; j++)
                for (int i = 0; i < lon; i++)
                {
                    int a = j * (lon + 1) + i, b = a + 1, c = a + lon + 1, d = c + 1;
                    Add(a, b, c);
                    Add(b, d, c);
                }
            mesh.vertices = v.ToArray();
            mesh.uv = uv.ToArray();
            mesh.triangles = t.ToArray();
            mesh.normals = mesh.vertices.Select(p => p.normalized).ToArray();
            return mesh;
        }

        internal static Mesh Cube()
        {
            var mesh = new Mesh { name = "Cube" };
            mesh.vertices = Enumerable.Range(0, 8).Select(i => new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f)).ToArray();
            mesh.triangles = new[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };
            // This cube has eight shared corners with zero uv, whereas Unity's cube has 24
            // vertices, so that each face gets its own normals and uv.
            mesh.uv = new Vector2[8];
            mesh.RecalculateNormals();
            return mesh;
        }

        /// <summary>
        /// mergeSubMeshes is ignored here, and every instance goes into one triangle list. In
        /// Unity, false keeps each instance as its own submesh.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes)
        {
            var v = new List<Vector3>();
            var n = new List<Vector3>();
            var uvs = new List<Vector2>();
            var t = new List<int>();
            foreach (CombineInstance c in combine)
            {
                t.AddRange(c.mesh.triangles.Select(i => i + v.Count));
                v.AddRange(c.mesh.vertices.Select(c.transform.MultiplyPoint3x4));
                n.AddRange(c.mesh.normals.Select(x => c.transform.MultiplyVector(x).normalized));
                uvs.AddRange(c.mesh.uv);
            }
            vertices = v.ToArray();
            normals = n.ToArray();
            uv = uvs.ToArray();
            triangles = t.ToArray();
        }

        public void RecalculateNormals()
        {
            var sums = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                Vector3 face = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                sums[a] += face;
                sums[b] += face;
                sums[c] += face;
            }
            normals = sums.Select(s => s.normalized).ToArray();
        }

        /// <summary>
        /// Does nothing in this stub, whereas Unity recomputes the mesh bounds from its vertices.
        /// </summary>
        public void RecalculateBounds() { }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public class Renderer : Component
    {
        Material shared;
        Renderer owner;

        public Material material
        {
            get
            {
                if (owner != this && shared != null) shared = new Material(shared);
                owner = this;
                return shared;
            }
            set { shared = value; owner = null; }
        }

        public Material sharedMaterial => shared;
        /// <summary>
        /// Setting keeps only the first material in this stub, whereas Unity keeps the whole array.
        /// </summary>
        public Material[] materials { get => new[] { material }; set => material = value[0]; }
        public void UpdateGIMaterials() { }
    }

    public class MeshRenderer : Renderer { }

    public enum LineTextureMode { Stretch, Tile }

    public class LineRenderer : Renderer
    {
        public int positionCount;
        public LineTextureMode textureMode;
        public Vector3[] positions = new Vector3[0];
        public void SetPositions(Vector3[] points) => positions = points.Take(positionCount).ToArray();
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        public Color color = Color.white;

        public Material(string shader) { name = shader; }

        public Material(Shader shader) { name = shader.name; }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            textures = new Dictionary<string, Texture>(source.textures);
            scales = new Dictionary<string, Vector2>(source.scales);
        }

        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public void SetTextureScale(string name, Vector2 value) => scales[name] = value;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always returns a shader in this stub, even for a name that does not exist, whereas Unity
        /// returns null.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        readonly Color32[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        internal Texture2D(Texture2D source) : this(source.width, source.height) { source.pixels.CopyTo(pixels, 0); }

        /// <summary>
        /// Out-of-range coordinates always wrap here. Unity repeats them only under the Repeat wrap
        /// mode and clamps them under Clamp.
        /// </summary>
        int Index(int x, int y) => ((y % height + height) % height) * width + (x % width + width) % width;
        public Color GetPixel(int x, int y) => pixels[Index(x, y)];
        public void SetPixel(int x, int y, Color color) => pixels[Index(x, y)] = color;
        /// <summary>
        /// Does nothing in this stub, since pixels are read straight from the array, whereas Unity
        /// uploads the SetPixel changes to the GPU.
        /// </summary>
        public void Apply() { }

        /// <summary>The pixels as a PNG file (8-bit RGBA, rows from the top).</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    raw.Write(new[] { c.r, c.g, c.b, c.a }, 0, 4);
                }
            }
            var z = new MemoryStream();
            using (var zlib = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zlib);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, uint v)
        {
            for (int i = 0; i < 4; i++) b[at + i] = (byte)(v >> (24 - 8 * i));
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var block = new byte[data.Length + 12];
            BigEndian(block, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) block[4 + i] = (byte)type[i];
            data.CopyTo(block, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < data.Length + 8; i++)
            {
                crc ^= block[i];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            BigEndian(block, data.Length + 8, ~crc);
            s.Write(block, 0, block.Length);
        }
    }

    public class Sprite : Object { }

    public class Light : Behaviour { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class TextMesh : Component
    {
        public string text;
    }
}
