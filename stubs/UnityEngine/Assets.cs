// Stand-in for the Unity engine (UnityEngine): Resources (blank placeholders), TextAsset, PlayerPrefs (a file), Application, AsyncOperation, QualitySettings. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    // Load gives the asset the host registered for the path, else a blank placeholder of the asked type named after the
    // path; the same path and type give the same object.
    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> made = new Dictionary<string, Object>();

        // Host side: the real asset (a prefab built by the example, a material...) for a path.
        public static void Register(string path, Object asset) { registered[path] = asset; }

        // Untyped loads in the game are cast to GameObject ("HighLight") or Material ("MaterialHighLight/...").
        public static Object Load(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            if (registered.TryGetValue(path, out Object asset) && asset) return asset;
            // Untyped loads pick the type from the path here: a path containing "material" in any
            // letter case gives a Material, any other path gives a GameObject. Unity instead
            // returns whatever asset is stored at that path.
            return Load(path, path.IndexOf("material", StringComparison.OrdinalIgnoreCase) >= 0 ? typeof(Material) : typeof(GameObject));
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            if (string.IsNullOrEmpty(path) || type == null) return null;
            if (registered.TryGetValue(path, out Object asset) && asset)
            {
                if (type.IsInstanceOfType(asset)) return asset;
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(type) && go.GetComponent(type) != null) return go.GetComponent(type);
            }
            if (type == typeof(Object)) return Load(path);
            string key = path + "|" + type.FullName;
            if (!made.TryGetValue(key, out Object found) || !found)
            {
                // A path with no registered asset gets a new placeholder here. Unity's
                // Resources.Load returns null when nothing is stored at the path.
                made[key] = found = Placeholder(path, type);
                if (found != null) found.name = path;
            }
            return found;
        }

        static Object Placeholder(string path, Type type)
        {
            if (type == typeof(GameObject)) return GameObject.CreateAsset(path);
            if (typeof(Component).IsAssignableFrom(type)) return GameObject.CreateAsset(path).AddComponent(type);
            if (type == typeof(Texture) || type == typeof(Texture2D))
            {
                var t = new Texture2D(4, 4);
                for (int y = 0; y < 4; y++)
                    for (int x = 0; x < 4; x++) t.SetPixel(x, y, Color.white);
                return t;
            }
            if (type == typeof(Material)) return new Material(Shader.Find("Diffuse"));
            if (type == typeof(Shader)) return Shader.Find(path);
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return ScriptableObject.CreateInstance(type);
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            return (Object)Activator.CreateInstance(type, true);
        }
    }

    public class TextAsset : Object
    {
        readonly string content;

        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text ?? ""; name = ""; }

        public string text { get { return content; } }
        public override string ToString() { return content; }
    }

    // A real store of ints, floats and strings in a text file: the path is $UNITY_PLAYERPREFS (default
    // "PlayerPrefs.txt" in the current directory), read on first use and again when that path changes. Only Save() writes.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string loadedPath;

        static string FilePath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
                return string.IsNullOrEmpty(p) ? "PlayerPrefs.txt" : p;
            }
        }

        static Dictionary<string, object> Store
        {
            get
            {
                string path = FilePath;
                if (path != loadedPath)
                {
                    loadedPath = path;
                    values.Clear();
                    if (File.Exists(path))
                        foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length != 3) continue;
                            string key = Unescape(parts[1]), text = Unescape(parts[2]);
                            if (parts[0] == "i" && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) values[key] = i;
                            else if (parts[0] == "f" && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) values[key] = f;
                            else if (parts[0] == "s") values[key] = text;
                        }
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Store.ContainsKey(key); }
        public static void DeleteKey(string key) { Store.Remove(key); }
        public static void DeleteAll() { Store.Clear(); }

        public static int GetInt(string key, int defaultValue = 0) { return Store.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Store.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Store.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

        public static void SetInt(string key, int value) { Store[key] = value; }
        public static void SetFloat(string key, float value) { Store[key] = value; }
        public static void SetString(string key, string value) { Store[key] = value ?? ""; }

        /// <summary>
        /// Unity also writes the prefs to disk when the application quits. Here the file changes
        /// only when Save is called.
        /// </summary>
        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var pair in Store)
            {
                string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string text = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                sb.Append(kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(loadedPath));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(loadedPath, sb.ToString(), new UTF8Encoding(false));
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }

    // The load starts when scene activation is allowed: at once when allowSceneActivation turns true, else on the next
    // frame (so that the caller can hold it back first); isDone when the engine has loaded the scene.
    public class AsyncOperation : YieldInstruction
    {
        internal int index = -1;
        internal bool requested, done;
        bool allow = true;

        public bool isDone { get { return done; } }
        /// <summary>
        /// Progress stays at 0.9 until the load is done, then jumps to 1. In Unity it climbs from 0
        /// while the scene loads, and it holds at 0.9 only while activation is held back.
        /// </summary>
        public float progress { get { return done ? 1f : 0.9f; } }

        public bool allowSceneActivation
        {
            get { return allow; }
            set
            {
                allow = value;
                if (value) Request();
            }
        }

        internal void Request()
        {
            if (requested || done) return;
            requested = true;
            Engine.RequestLoad(index);
        }
    }

    public static class Application
    {
        static readonly List<AsyncOperation> pending = new List<AsyncOperation>();

        /// <summary>
        /// Always true here. In Unity it is false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static int loadedLevel { get { return Engine.loadedLevel; } }
        public static string loadedLevelName { get { return Engine.loadedLevelName; } }

        public static void LoadLevel(string name) { Engine.RequestLoad(name); }
        public static void LoadLevel(int index) { Engine.RequestLoad(index); }

        public static AsyncOperation LoadLevelAsync(int index) { return Async(new AsyncOperation { index = index }); }

        static AsyncOperation Async(AsyncOperation op)
        {
            pending.Add(op);
            return op;
        }

        public static void Quit() { Engine.quitRequested = true; }

        // Once a frame (from the engine): starts the asynchronous loads still allowed to activate.
        internal static void UpdateAsync()
        {
            foreach (AsyncOperation op in pending.ToArray())
                if (op.allowSceneActivation && !op.requested)
                {
                    try { op.Request(); }
                    catch (Exception e) when (e is ArgumentException)
                    {
                        pending.Remove(op);
                        Debug.LogError("Level " + op.index + " couldn't be loaded: " + e.Message);
                    }
                }
        }

        // Called by the engine after a scene load: the requested asynchronous loads are done.
        internal static void OnLevelLoaded()
        {
            foreach (AsyncOperation op in pending.ToArray())
                if (op.requested)
                {
                    op.done = true;
                    pending.Remove(op);
                }
        }
    }

    public static class QualitySettings
    {
        public static int antiAliasing;
    }
}
