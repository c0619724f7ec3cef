// Stand-in for Unity's built-in components and assets (UnityEngine): camera, renderers, meshes,
// materials, textures, fonts, audio, rigidbodies and colliders, and a small physics step for the
// cases the game has: bodies moving by velocity, spheres bouncing off boxes, sphere triggers and
// rays against boxes. Nothing is drawn and nothing is heard; a played sound is printed.
using System;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Color backgroundColor = Color.black;
        public float farClipPlane = 1000f;
        public RenderTexture targetTexture;
        public Rect rect = new Rect(0, 0, 1, 1);

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject._all)
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        float HalfWidth { get { return orthographicSize * (Screen.width * rect.width) / (Screen.height * rect.height); } }

        /// <summary>Orthographic: pixels to world, z is the distance along the view.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            // Both this and WorldToScreenPoint treat every camera as orthographic, unlike Unity,
            // which uses a perspective projection for a camera that is not orthographic; x and y
            // are mapped across the viewport rect, and z is added along the camera's forward axis.
            float vx = (screen.x / Screen.width - rect.x) / rect.width;
            float vy = (screen.y / Screen.height - rect.y) / rect.height;
            Quaternion r = transform.rotation;
            return transform.position + r * Vector3.right * ((vx - 0.5f) * 2f * HalfWidth)
                + r * Vector3.up * ((vy - 0.5f) * 2f * orthographicSize) + r * Vector3.forward * screen.z;
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float vx = local.x / (2f * HalfWidth) + 0.5f;
            float vy = local.y / (2f * orthographicSize) + 0.5f;
            return new Vector3((vx * rect.width + rect.x) * Screen.width, (vy * rect.height + rect.y) * Screen.height, local.z);
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Reads a PNG's width and height from its header; false for anything else.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only a PNG's header is read, and the pixels are never decoded; a JPG gives false.
            // Unity's LoadImage decodes both PNG and JPG data into the texture.
            byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
            if (data == null || data.Length < 24) return false;
            for (int i = 0; i < 8; i++) if (data[i] != signature[i]) return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureScale = Vector2.one;
        public Vector2 mainTextureOffset = Vector2.zero;

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTextureScale = source.mainTextureScale;
            mainTextureOffset = source.mainTextureOffset;
        }

        /// <summary>
        /// The property name is ignored, so every name sets the main texture's scale, and
        /// SetTextureOffset below does the same with the offset; Unity sets the named texture
        /// property.
        /// </summary>
        public void SetTextureScale(string property, Vector2 scale) { mainTextureScale = scale; }
        public void SetTextureOffset(string property, Vector2 offset) { mainTextureOffset = offset; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material _material;
        [NonSerialized] bool _instanced;

        public Material sharedMaterial { get { return _material; } set { _material = value; _instanced = false; } }

        /// <summary>The first read gives this renderer its own copy, as in Unity.</summary>
        public Material material
        {
            get
            {
                if (!_instanced && _material != null)
                {
                    _material = new Material(_material);
                    _instanced = true;
                }
                return _material;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float startWidth, endWidth, time;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public Color32[] colors32 = new Color32[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            triangles = new int[0];
            colors32 = new Color32[0];
        }

        /// <summary>
        /// Both bodies are empty, so normals and bounds are never computed here, unlike Unity.
        /// </summary>
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }

    public class MeshFilter : Component
    {
        Mesh _mesh;
        public Mesh mesh { get { if (_mesh == null) _mesh = new Mesh(); return _mesh; } set { _mesh = value; } }
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class Font : Object
    {
        public Font(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name) { return new AudioClip { name = name }; }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volume)
        {
            // Nothing is played; one line is printed, unlike Unity, which plays the clip.
            Console.WriteLine("[Sound] " + (clip == null ? "(none)" : clip.name) + " volume " + volume);
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal bool Live { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;

        /// <summary>World centre, unit axes and half extents of the oriented box.</summary>
        internal void GetBox(out Vector3 boxCenter, Vector3[] axes, float[] extents)
        {
            N.Matrix4x4 m = transform.localToWorldMatrix;
            boxCenter = transform.TransformPoint(center);
            Vector3[] rows = { new Vector3(m.M11, m.M12, m.M13), new Vector3(m.M21, m.M22, m.M23), new Vector3(m.M31, m.M32, m.M33) };
            float[] sizes = { size.x, size.y, size.z };
            for (int i = 0; i < 3; i++)
            {
                float length = rows[i].magnitude;
                axes[i] = length > 0 ? rows[i] / length : Vector3.zero;
                extents[i] = length * sizes[i] * 0.5f;
            }
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> _contacts = new HashSet<(Collider, Collider)>();

        static List<T> Live<T>() where T : Collider
        {
            List<T> list = new List<T>();
            foreach (GameObject go in GameObject._all.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go._components) if (c is T t && t.enabled) list.Add(t);
            }
            return list;
        }

        /// <summary>Every enabled box the ray enters ahead of its origin.</summary>
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3[] axes = new Vector3[3];
            float[] extents = new float[3];
            // Only BoxColliders are tested, so a ray never hits a SphereCollider here, unlike
            // Unity, which reports hits on every collider type.
            foreach (BoxCollider box in Live<BoxCollider>())
            {
                box.GetBox(out Vector3 c, axes, extents);
                float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = Vector3.Dot(ray.origin - c, axes[i]);
                    float d = Vector3.Dot(ray.direction, axes[i]);
                    if (Math.Abs(d) < 1e-8f)
                    {
                        miss = Math.Abs(o) > extents[i];
                        continue;
                    }
                    float t1 = (-extents[i] - o) / d, t2 = (extents[i] - o) / d;
                    tMin = Math.Max(tMin, Math.Min(t1, t2));
                    tMax = Math.Min(tMax, Math.Max(t1, t2));
                }
                if (miss || tMax < tMin || tMin < 0f) continue;
                hits.Add(new RaycastHit { collider = box, point = ray.origin + ray.direction * tMin, distance = tMin });
            }
            return hits.ToArray();
        }

        /// <summary>
        /// Moves non-kinematic bodies, reflects a moving sphere's velocity off the face of a solid box
        /// it touches, and sends OnTriggerEnter once per new contact of two spheres, one a trigger.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (GameObject go in GameObject._all.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                Rigidbody rb = go.GetComponent<Rigidbody>();
                // Only velocity moves a body: gravity is never applied whatever useGravity holds,
                // unlike Unity, which pulls non-kinematic bodies with useGravity set.
                if (rb != null && !rb.isKinematic) go.transform.position += rb.velocity * dt;
            }

            List<SphereCollider> spheres = Live<SphereCollider>();
            List<BoxCollider> boxes = Live<BoxCollider>();
            Vector3[] axes = new Vector3[3];
            float[] extents = new float[3];
            foreach (SphereCollider s in spheres)
            {
                Rigidbody rb = s.GetComponent<Rigidbody>();
                if (s.isTrigger || rb == null || rb.isKinematic) continue;
                foreach (BoxCollider box in boxes)
                {
                    if (box.isTrigger) continue;
                    box.GetBox(out Vector3 c, axes, extents);
                    Vector3 p = s.WorldCenter;
                    Vector3 closest = c;
                    float[] local = new float[3];
                    for (int i = 0; i < 3; i++)
                    {
                        local[i] = Vector3.Dot(p - c, axes[i]);
                        closest += axes[i] * Mathf.Clamp(local[i], -extents[i], extents[i]);
                    }
                    float distance = (p - closest).magnitude;
                    if (distance > s.WorldRadius) continue;
                    Vector3 normal;
                    if (distance > 1e-6f) normal = (p - closest) / distance;
                    else
                    {
                        int axis = 0;
                        for (int i = 1; i < 3; i++) if (extents[i] - Math.Abs(local[i]) < extents[axis] - Math.Abs(local[axis])) axis = i;
                        normal = axes[axis] * (local[axis] < 0 ? -1f : 1f);
                    }
                    // Only the velocity is reflected and the sphere is not moved out of the box,
                    // whereas Unity's solver also separates overlapping bodies.
                    if (Vector3.Dot(rb.velocity, normal) < 0f) rb.velocity = Vector3.Reflect(rb.velocity, normal);
                }
            }

            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < spheres.Count; i++)
            {
                for (int j = i + 1; j < spheres.Count; j++)
                {
                    SphereCollider a = spheres[i], b = spheres[j];
                    // Trigger contacts are found only between two spheres, need no Rigidbody, and
                    // send only OnTriggerEnter. Unity also pairs other collider shapes, needs a
                    // Rigidbody on one side, and sends OnTriggerStay and OnTriggerExit too.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (Vector3.Distance(a.WorldCenter, b.WorldCenter) > a.WorldRadius + b.WorldRadius) continue;
                    touching.Add((a, b));
                    if (_contacts.Contains((a, b))) continue;
                    PlayerLoop.Send(a.gameObject, "OnTriggerEnter", b);
                    PlayerLoop.Send(b.gameObject, "OnTriggerEnter", a);
                }
            }
            _contacts = touching;
        }
    }
}
