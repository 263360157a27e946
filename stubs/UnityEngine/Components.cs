// Stand-in for the Unity engine (UnityEngine): built-in components and assets — Camera (orthographic screen/world
// conversion), Collider2D, BoxCollider2D, Physics2D point queries, SpriteRenderer, Sprite, ParticleSystem and
// AudioSource (nothing drawn or heard), AudioClip, TextAsset and Resources.Load.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;

        /// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in Engine.comps)
                    if (c is Camera cam && !cam.destroyed && cam.enabledField && cam.go.activeInHierarchy && cam.go.CompareTag("MainCamera")) return cam;
                return null;
            }
        }

        float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }

    public abstract partial class Collider2D : Behaviour
    {
        public Vector2 offset;

        /// <summary>The point in the collider's local space (inverse of the object's world matrix in X/Y).</summary>
        internal Vector2 ToLocal(Vector2 p)
        {
            var m = transform.World();
            float det = m.a00 * m.a11 - m.a01 * m.a10;
            if (det == 0) return new Vector2(float.NaN, float.NaN);
            float dx = p.x - m.tx, dy = p.y - m.ty;
            return new Vector2((m.a11 * dx - m.a01 * dy) / det, (-m.a10 * dx + m.a00 * dy) / det);
        }

        public abstract bool OverlapPoint(Vector2 point);
    }

    public partial class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public override bool OverlapPoint(Vector2 point)
        {
            var l = ToLocal(point) - offset;
            return Math.Abs(l.x) <= size.x / 2 && Math.Abs(l.y) <= size.y / 2;
        }
    }

    public static partial class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>Hits sorted by Z (lowest first): enabled colliders on active objects whose layer is in the mask.</summary>
        static List<Collider2D> Hits(Vector2 point, int layerMask, float minDepth)
        {
            var hits = new List<Collider2D>();
            foreach (var c in Engine.comps)
                if (c is Collider2D col && !col.destroyed && col.enabledField && col.go.activeInHierarchy
                    && (layerMask & (1 << col.go.layer)) != 0)
                {
                    float z = col.transform.position.z;
                    if (z >= minDepth && col.OverlapPoint(point)) hits.Add(col);
                }
            return hits.OrderBy(c => c.transform.position.z).ToList();
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity)
        {
            var hits = Hits(point, layerMask, minDepth);
            return hits.Count > 0 ? hits[0] : null;
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask) => Hits(point, layerMask, float.NegativeInfinity).ToArray();
    }

    public partial class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public partial class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    /// <summary>Particles are not drawn.</summary>
    public partial class ParticleSystem : Component
    {
        public void Emit(int count) { }
    }

    /// <summary>Nothing is heard: the source keeps its clip, loop and mute.</summary>
    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public void Play() { }
        public void Pause() { }
        public void UnPause() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    public partial class AudioClip : Object { }

    public partial class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    /// <summary>Loads text assets from Host.ResourcesPath (path + ".json").</summary>
    public static partial class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(Host.ResourcesPath, path + ".json");
            return File.Exists(file) ? (T)(Object)new TextAsset(File.ReadAllText(file)) { name = path } : null;
        }
    }
}
