// Stand-in for the Unity engine (UnityEngine): the scene, the frame loop and the clock. Not Unity's code.
// Engine is the host side: the example and the tests build scenes, run frames and load levels through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// These are plain fields here, which Frame advances and the host may set. In Unity, time,
        /// deltaTime and frameCount are read-only properties kept by the engine.
        /// </summary>
        public static float time, deltaTime;
        public static float timeScale = 1f;
        public static int frameCount;
    }

    public static class Engine
    {
        class Invocation { public MonoBehaviour owner; public string method; public float at; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static string pendingLoad;

        /// <summary>
        /// Every frame lasts this fixed game time here, scaled by timeScale; for example, 0.02 at
        /// timeScale 0.5 gives a deltaTime of 0.01. In Unity, deltaTime is the measured length of
        /// the last frame.
        /// </summary>
        public static float frameTime = 0.02f;
        public static List<string> buildScenes = new List<string>();
        public static int loadedLevel;
        public static string loadedLevelName = "";
        public static int levelLoads;
        public static bool quitRequested;
        /// <summary>The host builds the scene of this name (set by the example).</summary>
        public static Action<string> SceneLoader;
        /// <summary>Exceptions thrown by the game's callbacks (logged and passed over, as the engine does).</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        /// <summary>A GameObject that is not in the scene: a prefab the host makes (its scripts never run; Instantiate copies it into the scene).</summary>
        public static GameObject NewPrefab(string name) { return GameObject.CreateAsset(name); }

        public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(g => !g.destroyed).ToArray(); } }

        /// <summary>Empties the scene and the clock (a fresh start of the program).</summary>
        public static void Clear()
        {
            foreach (GameObject go in objects.ToArray().Reverse()) DestroyNow(go);
            objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); invocations.Clear(); exceptions.Clear();
            pendingLoad = null; quitRequested = false;
            Time.time = 0f; Time.timeScale = 1f; Time.frameCount = 0;
            Input.Clear();
        }

        public static void RequestLoad(string name) { pendingLoad = name; }
        public static void RequestLoad(int index) { pendingLoad = buildScenes[index]; }

        /// <summary>Loads a scene now: destroys the scene's objects and asks the host to build it.</summary>
        public static void LoadLevel(string name)
        {
            pendingLoad = null;
            // The latest first: what was made later may still use what was made before. What is made
            // while the scene is torn down (a sound played as an object goes) goes with it.
            GameObject[] left;
            // Every root object goes here. Unity keeps objects marked with DontDestroyOnLoad
            // across a level load.
            while ((left = objects.Where(g => !g.destroyed && g.transform.parent == null).Reverse().ToArray()).Length > 0)
                foreach (GameObject go in left)
                    if (!go.destroyed) DestroyNow(go);
            // A name missing from buildScenes gives level 0 here, and the host is still asked to
            // build that scene. Unity refuses to load a scene that is not in the build settings
            // and logs an error.
            loadedLevel = Math.Max(0, buildScenes.IndexOf(name));
            loadedLevelName = name;
            levelLoads++;
            Application.OnLevelLoaded();
            SceneLoader?.Invoke(name);
        }

        /// <summary>Activates the objects as a scene load does: all of them are active before the first one wakes.</summary>
        public static void Activate(params GameObject[] objects)
        {
            GameObject[] waking = objects.Where(g => !g.activeSelf).ToArray();
            foreach (GameObject go in waking) go.active = true;
            foreach (GameObject go in waking) if (go.activeInHierarchy) ActiveChanged(go, true);
        }

        /// <summary>Runs one frame of the game.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Application.UpdateAsync();

            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.started && mb.isEnabled && !mb.destroyed)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            // FixedUpdate runs exactly once per frame here, with the frame's deltaTime. Unity runs
            // it zero or more times per frame, on its own fixed time step.
            Broadcast("FixedUpdate");
            Physics.UpdateTriggers();
            DestroyDue();
            MouseOver();
            Broadcast("Update");
            foreach (GameObject go in SceneObjects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c.isEnabled && !c.destroyed) c.EngineUpdate();
            RunCoroutines(false);
            RunInvocations();
            DestroyDue();
            Broadcast("LateUpdate");

            GUI.BeginFrame();
            foreach (Event e in Input.FrameEvents())
            {
                Event.current = e;
                foreach (MonoBehaviour mb in Behaviours())
                    if (mb.isEnabled && !mb.destroyed && Method(mb.GetType(), "OnGUI") != null)
                    {
                        GUI.BeginOnGUI();
                        Call(mb, "OnGUI");
                    }
            }
            Event.current = null;
            RunCoroutines(true);
            DestroyDue();
            Input.EndFrame();
            if (pendingLoad != null) LoadLevel(pendingLoad);
        }

        // What Destroy asked for goes when the physics step, the Update loop and the frame are over, as in Unity.
        static void DestroyDue()
        {
            foreach (var entry in destroyQueue.ToArray())
                if (entry.Value <= Time.time)
                {
                    destroyQueue.Remove(entry);
                    DestroyNow(entry.Key);
                }
        }

        /// <summary>Runs frames.</summary>
        public static void Frames(int n) { for (int i = 0; i < n && !quitRequested; i++) Frame(); }

        // OnMouseOver/Exit for the collider under the mouse, as seen by the main camera.
        static GameObject hovered;
        static void MouseOver()
        {
            GameObject now = null;
            RaycastHit hit;
            Camera cam = Camera.main;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit)) now = hit.collider.gameObject;
            // Only OnMouseOver and OnMouseExit are sent here. Unity also sends OnMouseEnter on the
            // first frame the mouse is over a collider, and OnMouseDown, OnMouseUp and OnMouseDrag
            // on clicks.
            if (hovered != now && hovered) hovered.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
            hovered = now;
            if (now) now.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver);
        }

        static MonoBehaviour[] Behaviours()
        {
            return objects.Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
        }

        static void Broadcast(string method)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && mb.isEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, method);
        }

        internal static void Register(GameObject go)
        {
            go.inScene = true;
            objects.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            go.inScene = false;
            objects.Remove(go);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (GameObject g in go.transform.Hierarchy())
            {
                if (g != go && !g.activeSelf) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (nowActive) Activate(c);
                    else if (c.awoken && c.isEnabled) Call(c, "OnDisable");
                }
                if (!nowActive) StopCoroutines(g);
            }
        }

        internal static void Activate(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (c.isEnabled && !c.destroyed && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
        }

        internal static void Destroy(Object obj, float t) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                // The components of the object can still be found while their OnDestroy runs, as in Unity.
                foreach (GameObject g in go.transform.Hierarchy().ToArray())
                    foreach (Component c in g.components.ToArray()) DestroyComponent(c, false);
                foreach (GameObject g in go.transform.Hierarchy().ToArray())
                {
                    foreach (Component c in g.components.ToArray()) c.destroyed = true;
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.SetParent(null, false);
            }
            else if (obj is Component c)
            {
                if (c is Transform) DestroyNow(c.gameObject);
                else
                {
                    DestroyComponent(c);
                    c.gameObject.components.Remove(c);
                }
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool mark = true)
        {
            if (c.awoken && c.isEnabled && c.gameObject.activeInHierarchy) Call(c, "OnDisable");
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = mark;
            coroutines.RemoveAll(co => co.owner == c);
            invocations.RemoveAll(i => i.owner == c);
        }

        // Messages: the most derived method of that name, public or not, with no parameter or one.
        static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[key] = found;
        }

        /// <summary>Calls a message on the target; false when it has no such method.</summary>
        public static bool Call(object target, string name, object arg = null, bool withArg = false)
        {
            MethodInfo m = Method(target.GetType(), name);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object result = null;
            Run(() => result = m.Invoke(target, ps.Length == 0 ? null : new[] { withArg || arg != null ? arg : (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) }));
            if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine, name);
            return true;
        }

        internal static object Invoke(object target, string name, object arg)
        {
            MethodInfo m = Method(target.GetType(), name);
            object result = null;
            if (m != null) Run(() => result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }));
            return result;
        }

        static void Run(System.Action action)
        {
            try { action(); }
            catch (TargetInvocationException e) { Log(e.InnerException); }
            catch (Exception e) when (!(e is OutOfMemoryException)) { Log(e); }
        }

        static void Log(Exception e)
        {
            exceptions.Add(e);
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine(owner, routine, methodName);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.endOfFrame = false;
            co.waitFor = null;
            co.resumeAt = -1f;
            co.lastFrame = Time.frameCount;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack[co.stack.Count - 1];
                bool moved = false;
                Run(() => moved = top.MoveNext());
                if (!moved)
                {
                    co.stack.RemoveAt(co.stack.Count - 1);
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator nested) { co.stack.Add(nested); continue; }
                if (cur is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                else if (cur is WaitForEndOfFrame) co.endOfFrame = true;
                else if (cur is Coroutine || cur is AsyncOperation) co.waitFor = cur;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.endOfFrame != endOfFrame || (!endOfFrame && co.lastFrame == Time.frameCount)) continue;
                if (co.resumeAt > Time.time) continue;
                if (co.waitFor is Coroutine other && !other.done) continue;
                if (co.waitFor is AsyncOperation op && !op.isDone) continue;
                Step(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner && which(c)).ToArray())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        static void StopCoroutines(GameObject go)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner.gameObject == go).ToArray())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        // Invoke
        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            invocations.Add(new Invocation { owner = owner, method = method, at = Time.time + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invocations.RemoveAll(i => i.owner == owner && i.method == method);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invocations.Any(i => i.owner == owner && i.method == method);
        }

        static void RunInvocations()
        {
            foreach (Invocation i in invocations.ToArray())
            {
                if (i.at > Time.time || !invocations.Contains(i)) continue;
                invocations.Remove(i);
                Call(i.owner, i.method);
            }
        }
    }
}
