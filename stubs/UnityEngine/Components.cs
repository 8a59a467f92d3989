// A stand-in for the Unity engine: renderers, meshes, materials, colliders and physics, audio, cameras
// and GUI elements. Nothing is rendered or heard: state is kept and sounds are recorded by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader in this stub; Unity returns null for a shader it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }
    public class Material : Object
    {
        public Texture mainTexture;
        public Shader shader;
        public Color color = Color.white;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            name = source.name; mainTexture = source.mainTexture; shader = source.shader; color = source.color;
            foreach (var p in source.colors) colors[p.Key] = p.Value;
            foreach (var p in source.offsets) offsets[p.Key] = p.Value;
            foreach (var p in source.scales) scales[p.Key] = p.Value;
        }
        public void SetColor(string property, Color value) { colors[property] = value; if (property == "_Color") color = value; }
        public Color GetColor(string property) { Color c; return colors.TryGetValue(property, out c) ? c : property == "_Color" ? color : Color.white; }
        public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
        public void SetTextureScale(string property, Vector2 scale) { scales[property] = scale; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] Material own;
        /// Like the engine, the first use gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (own == null) { own = sharedMaterial == null ? new Material((Shader)null) : new Material(sharedMaterial); sharedMaterial = own; }
                return own;
            }
            set { sharedMaterial = value; own = value; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        /// <summary>
        /// Empty in this stub; Unity computes the normals from the triangles.
        /// </summary>
        public void RecalculateNormals() { }
        /// <summary>
        /// Empty in this stub; Unity computes the bounds from the vertices.
        /// </summary>
        public void RecalculateBounds() { }
    }
    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
    }
    public class TextMesh : Component { public string text = string.Empty; }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }
    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal abstract bool Hit(Ray ray, out float distance);
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            float d;
            hitInfo = new RaycastHit();
            // Both shapes here report a ray that starts inside them as a hit at distance 0,
            // whereas Unity's raycasts do not hit a collider they start inside.
            if (!Hit(ray, out d) || d > distance) return false;
            hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = this };
            return true;
        }
        internal float WorldRadius(float r) { Vector3 s = transform.lossyScale; return r * Mathf.Max(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }

        internal static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider && b is SphereCollider)
            {
                SphereCollider x = (SphereCollider)a, y = (SphereCollider)b;
                return (x.WorldCenter - y.WorldCenter).magnitude <= x.WorldRadius(x.radius) + y.WorldRadius(y.radius);
            }
            if (a is BoxCollider && b is SphereCollider) return ((BoxCollider)a).Touches((SphereCollider)b);
            if (b is BoxCollider && a is SphereCollider) return ((BoxCollider)b).Touches((SphereCollider)a);
            Vector3[] p = ((BoxCollider)a).Corners(), q = ((BoxCollider)b).Corners();
            for (int i = 0; i < 3; i++)
            {
                Func<Vector3, float> axis = v => i == 0 ? v.x : i == 1 ? v.y : v.z;
                if (p.Max(axis) < q.Min(axis) || q.Max(axis) < p.Min(axis)) return false;
            }
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal override bool Hit(Ray ray, out float distance)
        {
            distance = 0;
            Vector3 c = WorldCenter, oc = ray.origin - c;
            float r = WorldRadius(radius), b = Vector3.Dot(oc, ray.direction), disc = b * b - (oc.sqrMagnitude - r * r);
            if (disc < 0) return false;
            float s = Mathf.Sqrt(disc), t = -b - s;
            if (t < 0) t = -b + s;
            if (t < 0) return false;
            distance = Math.Max(0f, -b - s);
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override bool Hit(Ray ray, out float distance)
        {
            // The ray in the box's own space, where the box is axis aligned; t is the same in both spaces.
            distance = 0;
            Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
            float tmin = 0f, tmax = float.PositiveInfinity;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-9f) { if (oo[i] < lo[i] || oo[i] > hi[i]) return false; continue; }
                float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            distance = tmin;
            return true;
        }
        internal bool Touches(SphereCollider s)
        {
            Vector3 c = transform.InverseTransformPoint(s.WorldCenter), h = size * 0.5f;
            Vector3 nearest = new Vector3(Mathf.Clamp(c.x, center.x - h.x, center.x + h.x), Mathf.Clamp(c.y, center.y - h.y, center.y + h.y),
                Mathf.Clamp(c.z, center.z - h.z, center.z + h.z));
            return (transform.TransformPoint(nearest) - s.WorldCenter).magnitude <= s.WorldRadius(s.radius);
        }
        internal Vector3[] Corners()
        {
            Vector3 h = size * 0.5f;
            List<Vector3> c = new List<Vector3>();
            for (int i = 0; i < 8; i++)
                c.Add(transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
            return c.ToArray();
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool any = false;
            foreach (Collider c in Engine.Find(typeof(Collider)).Cast<Collider>())
            {
                RaycastHit h;
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0 || !c.Raycast(ray, out h, distance)) continue;
                if (!any || h.distance < hitInfo.distance) { hitInfo = h; any = true; }
            }
            return any;
        }
    }

    public class AudioClip : Object { }
    public static class AudioListener { public static float volume = 1f; }
    public class AudioSource : Behaviour
    {
        /// Every clip started since the start last read this list.
        public static readonly List<string> Played = new List<string>();
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        [NonSerialized] bool playing;
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = clip != null; if (clip != null) Played.Add(clip.name); }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip c) { if (c != null) Played.Add(c.name); }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position) { if (c != null) Played.Add(c.name); }
        /// <summary>
        /// The volume is ignored in this stub; Unity plays the clip at that volume.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume) { PlayClipAtPoint(c, position); }
    }

    /// A pinhole camera at its transform: fieldOfView is vertical, the aspect is the screen's.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public Color backgroundColor;
        /// <summary>
        /// In this stub this is the first enabled camera, whatever its tag; Unity's main is the
        /// first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return (Camera)Engine.Find(typeof(Camera)).FirstOrDefault(c => ((Camera)c).enabled); } }
        public static Camera mainCamera { get { return main; } }
        float HalfHeight { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
        float Aspect { get { return (float)Screen.width / Screen.height; } }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
            return new Vector3(0.5f + l.x / (z * HalfHeight * Aspect) * 0.5f, 0.5f + l.y / (z * HalfHeight) * 0.5f, l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 l = new Vector3((v.x - 0.5f) * 2f * HalfHeight * Aspect * v.z, (v.y - 0.5f) * 2f * HalfHeight * v.z, v.z);
            return transform.position + transform.rotation * l;
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 l = new Vector3((s.x / Screen.width - 0.5f) * 2f * HalfHeight * Aspect, (s.y / Screen.height - 0.5f) * 2f * HalfHeight, 1f);
            return new Ray(transform.position, transform.rotation * l);
        }
    }

    /// GUITexture and GUIText sit centred at transform.position (viewport 0..1), localScale times the screen.
    public class GUIElement : Behaviour
    {
        public Rect GetScreenRect()
        {
            Vector3 p = transform.position, s = transform.localScale;
            float w = s.x * Screen.width, h = s.y * Screen.height;
            return new Rect(p.x * Screen.width - w / 2f, (1f - p.y) * Screen.height - h / 2f, w, h);
        }
        /// Screen pixels, origin bottom left.
        public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(new Vector2(screenPosition.x, Screen.height - screenPosition.y)); }
    }
    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }
    public class GUIText : GUIElement { public string text = string.Empty; }
}
