// Stand-in for Unity's rendering parts: Camera (projection math only), renderers, materials, textures, sprites, particles; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; } = 1;
        public int height { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        internal Texture2D() { }
    }

    public class Sprite : Object { }

    public class Mesh : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Material source) { renderQueue = source.renderQueue; props = new Dictionary<string, object>(source.props); name = source.name; }
        internal Material() { }
        public int renderQueue { get; set; } = 2000;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string name, Color value) { props[name] = value; }
        public Color GetColor(string name) { return props.TryGetValue(name, out object v) ? (Color)v : Color.white; }
    }

    public class Renderer : Component
    {
        bool on = true;
        Material own;
        public bool enabled { get { return on; } set { on = value; } }
        public Material sharedMaterial { get; set; } = new Material { name = "Default-Material" };
        // As in Unity, reading material gives this renderer its own copy of the shared one.
        public Material material
        {
            // The copy keeps the shared material's name, unlike Unity, where the renderer's own
            // copy is named with " (Instance)" added.
            get { if (own == null && sharedMaterial != null) own = sharedMaterial = new Material(sharedMaterial); return own; }
            set { own = sharedMaterial = value; }
        }
        /// <summary>
        /// A renderer holds at most one material here; in Unity it can have several, one per
        /// submesh, and this array lists them all.
        /// </summary>
        public Material[] materials { get { return material == null ? new Material[0] : new[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying { get { return playing; } }
        public void Play(bool withChildren = true) { ForEach(withChildren, p => p.playing = true); }
        public void Stop(bool withChildren = true) { ForEach(withChildren, p => p.playing = false); }
        // No particles are simulated, so clearing them leaves nothing to observe.
        public void Clear(bool withChildren = true) { }
        void ForEach(bool withChildren, Action<ParticleSystem> act)
        {
            if (!withChildren) act(this);
            else foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) act(p);
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public float[] layerCullDistances { get; set; } = new float[32];
        /// <summary>
        /// Read-only and computed from the full screen, unlike Unity, where aspect can be set and
        /// otherwise follows the camera's viewport rectangle.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // Screen: (0,0) bottom-left to (width,height) top-right; z = distance along the camera's forward axis.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float hy = orthographic ? orthographicSize : v.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (hy == 0f) return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, v.z);
            return new Vector3((0.5f + v.x / (hy * aspect) * 0.5f) * Screen.width, (0.5f + v.y / hy * 0.5f) * Screen.height, v.z);
        }
    }
}
