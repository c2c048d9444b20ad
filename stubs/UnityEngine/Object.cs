// Stand-in for the Unity engine (UnityEngine): Object, GameObject and ScriptableObject. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        int id = nextId++;
        internal bool destroyed;
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() { return id; }
        public override string ToString() { return name; }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && !this; }
        public override int GetHashCode() { return id; }

        // Only GameObjects are instantiated: copied whole, and placed before the copy wakes.
        public static Object Instantiate(Object original) { return ((GameObject)original).Clone(null); }

        /// <summary>
        /// An original that is a component or a ScriptableObject throws InvalidCastException in
        /// this stub, unlike Unity, which for a component copies its whole GameObject and returns
        /// the copy's matching component.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return ((GameObject)original).Clone(t => { t.position = position; t.rotation = rotation; });
        }

        public static void Destroy(Object obj, float t = 0f) { if (obj) Engine.Destroy(obj, t); }
        public static void DestroyObject(Object obj, float t = 0f) { Destroy(obj, t); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Engine.SceneObjects)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
                found.AddRange(go.components.Where(c => type.IsInstanceOfType(c)));
            }
            Array typed = Array.CreateInstance(type, found.Count);
            Array.Copy(found.ToArray(), typed, found.Count);
            return (Object[])typed;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            GameObject.FillDefaults(so, 0);
            Engine.Call(so, "Awake");
            Engine.Call(so, "OnEnable");
            return so;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        internal bool active = true;
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types) : this(name, true)
        {
            foreach (Type t in types) AddComponent(t);
        }
        GameObject(string name, bool scene)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            if (scene) Engine.Register(this);
        }

        internal static GameObject CreateAsset(string name) { return new GameObject(name, false); }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && inScene && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool before = activeInHierarchy;
            active = value;
            if (activeInHierarchy != before) Engine.ActiveChanged(this, !before);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (needed != null && GetComponent(needed) == null) AddComponent(needed);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            FillDefaults(c, 0);
            components.Add(c);
            if (activeInHierarchy) Engine.Activate(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed); }
        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
        public Component[] GetComponents(Type type) { return components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            if (includeInactive || activeInHierarchy || !inScene) list.AddRange(GetComponents<T>());
            foreach (Transform child in transform) list.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return list.ToArray();
        }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed)
                    received |= Engine.Call(mb, methodName, value, true);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Light light { get { return GetComponent<Light>(); } }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split('/');
                GameObject root = Engine.SceneObjects.FirstOrDefault(g => g.activeInHierarchy && g.transform.parent == null && g.name == parts[0]);
                Transform t = root?.transform.Find(string.Join("/", parts.Skip(1)));
                return parts.Length == 1 ? root : t?.gameObject;
            }
            return Engine.SceneObjects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws a UnityException for it.
            return Engine.SceneObjects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }

        // Instantiate: a fresh copy of the hierarchy; serialized fields are copied, references into the
        // original hierarchy point at the copy's own parts.
        internal GameObject Clone(Action<Transform> place)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(map);
            copy.name = name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component src && !(src is Transform))
                {
                    CopyFields(src, (Component)pair.Value, map);
                    FillDefaults(pair.Value, 0);
                }
            if (place != null) place(copy.transform);
            copy.RegisterTree();
            return copy;
        }

        GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name, false) { layer = layer, tag = tag, active = active };
            map[this] = copy;
            Transform t = transform, ct = copy.transform;
            ct.localPosition = t.localPosition; ct.localRotation = t.localRotation; ct.localScale = t.localScale;
            map[t] = ct;
            foreach (Component c in components.Skip(1))
            {
                if (c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                if (c is Behaviour b) ((Behaviour)cc).on = b.on;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in t)
                child.gameObject.CloneTree(map).transform.SetParent(ct, false);
            return copy;
        }

        void RegisterTree()
        {
            foreach (GameObject go in transform.Hierarchy()) Engine.Register(go);
            if (activeInHierarchy) Engine.ActiveChanged(this, true);
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
                f.SetValue(dst, CloneValue(f.GetValue(src), map, depth));
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (((f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly)
                        yield return f;
        }

        // As the engine's serializer does for a new script: a serialized field never holds null, but for
        // references to engine objects (strings are empty, arrays and lists empty, [Serializable] classes made).
        internal static void FillDefaults(object o, int depth)
        {
            // Nesting deeper than this is left unfilled here, while Unity's serializer goes down
            // to a depth limit of 10.
            if (depth > 7) return;
            foreach (FieldInfo f in SerializedFields(o.GetType()))
            {
                Type t = f.FieldType;
                object v = f.GetValue(o);
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                    else if (t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t))
                        v = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                            ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                    if (v == null) continue;
                    f.SetValue(o, v);
                }
                if (v != null && !(v is string) && !(v is Object) && v.GetType().IsClass && v.GetType().IsSerializable && !(v is IList))
                    FillDefaults(v, depth + 1);
            }
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || depth > 7) return v;
            if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (v is Array a)
            {
                Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            Type type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                foreach (object e in (IList)v) nl.Add(CloneValue(e, map, depth + 1));
                return nl;
            }
            // An object of a class without [Serializable] is shared by reference between the
            // original and the copy here, unlike Unity, whose serializer skips such fields, so its
            // copy keeps the value its own initialiser gives.
            if (type.IsValueType || !type.IsSerializable || typeof(Delegate).IsAssignableFrom(type)) return v;
            object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(copy, f.IsPublic || f.IsDefined(typeof(SerializeField), false) ? CloneValue(f.GetValue(v), map, depth + 1) : f.GetValue(v));
            return copy;
        }
    }
}
