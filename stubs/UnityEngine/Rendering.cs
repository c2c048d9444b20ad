// Stand-in for the Unity engine (UnityEngine): Renderer, Material, Shader, Mesh, Texture, Texture2D, AnimationCurve and Animation. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Renderers, materials, textures and curves are plain data, and nothing is drawn. A Renderer
    /// clones its material array on every read and write, and Material copies its property
    /// dictionaries.
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField] bool on = true;
        [SerializeField] Material[] mats = new Material[0];
        Material instance;

        public bool enabled { get { return on; } set { on = value; } }
        internal override bool isEnabled { get { return on; } }

        public Material sharedMaterial
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set
            {
                mats = mats.Length > 0 ? (Material[])mats.Clone() : new Material[1];
                mats[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])mats.Clone(); }
            set { mats = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        // This renderer's own copy of its shared material, made on the first read (a blank one when it has none).
        public Material material
        {
            get
            {
                if (instance == null || sharedMaterial != instance)
                {
                    Material source = sharedMaterial;
                    instance = source != null ? new Material(source) { name = source.name + " (Instance)" } : new Material(Shader.Find("Diffuse"));
                    sharedMaterial = instance;
                }
                return instance;
            }
            set { sharedMaterial = value; }
        }

        // Centred on the transform, as large as its scale.
        public Bounds bounds { get { return new Bounds(transform.position, Physics.Abs(transform.lossyScale)); } }
    }

    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
            colors["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            CopyFrom(source);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return textures.TryGetValue("_MainTex", out Texture t) ? t : null; } set { SetTexture("_MainTex", value); } }

        public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : Color.clear; }
        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        public float GetFloat(string propertyName) { return floats.TryGetValue(propertyName, out float f) ? f : 0f; }
        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }

        void CopyFrom(Material source)
        {
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        // A placeholder named after the shader; the same name gives the same object.
        public static Shader Find(string name)
        {
            // No name gives null here, unlike Unity, where Shader.Find returns null for a shader
            // it cannot find.
            if (!found.TryGetValue(name, out Shader s) || !s) found[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Mesh : Object { }

    public class Texture : Object
    {
        internal int w, h;
        internal Texture() { name = ""; }

        public int width { get { return w; } }
        public int height { get { return h; } }
    }

    public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }

    // Real pixels, row by row from the bottom left; reading outside the texture clamps to the edge.
    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            w = Math.Max(0, width);
            h = Math.Max(0, height);
            pixels = new Color[w * h];
        }

        /// <summary>
        /// The format and mipmap flag are ignored, and pixels are always stored as Color values.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color;
        }

        public Color GetPixel(int x, int y)
        {
            if (pixels.Length == 0) return Color.clear;
            return pixels[Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1)];
        }


        /// <summary>
        /// This stub's Apply does nothing, while Unity's uploads the changed pixels to the GPU;
        /// GetPixel sees SetPixel changes without it in both.
        /// </summary>
        public void Apply() { }

        // Nothing is rendered here, so there is nothing to read: the pixels stay as they are.
        public void ReadPixels(Rect source, int destX, int destY) { }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    // Evaluated linearly between the keys, flat outside them; 0 with no keys.
    public class AnimationCurve
    {
        readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = (Keyframe[])(keys ?? new Keyframe[0]).Clone();
            Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
        }

        /// <summary>
        /// Unity interpolates between keys along tangents with a Hermite curve, so its values
        /// between keys differ from this straight line.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    float span = b.time - a.time;
                    return span <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
                }
            return keys[keys.Length - 1].value;
        }
    }

    // Clips are not simulated: the last clip played or cross-faded keeps playing, by name.
    public class Animation : Behaviour
    {
        string playing;

        public bool IsPlaying(string name) { return playing == name; }
        public bool Play(string animation) { playing = animation; return true; }
        public void CrossFade(string animation) { playing = animation; }
    }
}
