// Stand-in for Unity's player loop (host side): scene objects and their messages, coroutines,
// Time, delayed Destroy, scene loading with the host's scene builders, and Instantiate's deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        static List<GameObject> objects = new List<GameObject>();
        static List<GameObject> pending = new List<GameObject>();
        static List<Component> toStart = new List<Component>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<KeyValuePair<double, Object>> destroys = new List<KeyValuePair<double, Object>>();
        static List<Action> nextFrame = new List<Action>();
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loading, inFrame;
        static string sceneToLoad;
        internal static string sceneName = "";
        internal static event Action onReset;

        // Exceptions thrown by messages: Unity logs them and goes on, so does the host.
        public static List<Exception> errors = new List<Exception>();

        // Host: the builder that creates the objects of scene `name` when it loads.
        public static void AddScene(string name, Action builder) { builders[name] = builder; }

        // Host: turns a hierarchy into an asset (a prefab): out of the scene, no messages.
        public static GameObject Prefab(GameObject go)
        {
            foreach (GameObject g in Hierarchy(go))
            {
                g.asset = true;
                objects.Remove(g);
                pending.Remove(g);
            }
            return go;
        }

        // Host: ends every object (OnDestroy runs) and clears all engine and stand-in state.
        public static void Reset()
        {
            Unload(g => true);
            loading = false; pending.Clear(); toStart.Clear(); coroutines.Clear(); destroys.Clear(); nextFrame.Clear();
            Time.Reset();
            sceneName = ""; sceneToLoad = null;
            onReset?.Invoke();
            errors.Clear();
        }

        // Host: runs frames for `seconds` of unscaled game time.
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            Flush();
            inFrame = true;
            Time.Advance();
            List<Action> later = nextFrame.ToList();
            nextFrame.Clear();
            foreach (Action a in later) a();
            foreach (Component c in toStart.ToList())
            {
                if (c.destroyed) { toStart.Remove(c); continue; }
                if (!Enabled(c)) continue;
                toStart.Remove(c);
                c.started = true;
                Send(c, "Start");
            }
            // FixedUpdate and the physics step run once per frame of 0.02 scaled seconds, and not
            // at all while timeScale is 0; Unity runs FixedUpdate on its own fixed timestep, zero
            // or more times per frame.
            if (Time.timeScale > 0)
            {
                Broadcast("FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            Broadcast("Update");
            RunCoroutines();
            Broadcast("LateUpdate");
            foreach (Camera cam in Running().OfType<Camera>().ToList())
            {
                foreach (Component c in cam.gameObject.components.ToList()) Send(c, "OnPreRender");
                foreach (Component c in cam.gameObject.components.ToList()) Send(c, "OnPostRender");
            }
            DoDestroys();
            inFrame = false;
            if (sceneToLoad != null)
            {
                string s = sceneToLoad;
                sceneToLoad = null;
                Load(s);
            }
        }

        internal static void NextFrame(Action a) { nextFrame.Add(a); }

        internal static void LoadScene(string name)
        {
            if (inFrame) sceneToLoad = name; else Load(name);
        }

        static void Load(string name)
        {
            Unload(g => !g.transform.root.gameObject.keep);
            sceneName = name;
            try { builders[name](); }
            finally { loading = false; }
            Flush();
        }

        // What OnDestroy spawns while a scene closes goes with it, unwoken.
        static void Unload(Func<GameObject, bool> leaving)
        {
            loading = true;
            while (objects.Any(leaving))
                foreach (GameObject g in objects.Where(leaving).ToList()) DestroyNow(g);
        }

        internal static void Register(GameObject g)
        {
            objects.Add(g);
            pending.Add(g);
        }

        static void Flush()
        {
            if (!loading)
                while (pending.Count > 0) WakeObject(pending[0]);
        }

        static void WakeObject(GameObject g)
        {
            pending.Remove(g);
            g.awake = true;
            if (g.activeInHierarchy)
                foreach (Component c in g.components.ToList()) Wake(c);
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (c is Behaviour b && b.enabled) Send(c, "OnEnable");
            if (!c.started && !toStart.Contains(c)) toStart.Add(c);
        }

        internal static void Activate(GameObject go)
        {
            foreach (GameObject g in Hierarchy(go))
                if (g.awake && g.activeInHierarchy)
                    foreach (Component c in g.components.ToList()) Wake(c);
        }

        internal static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (Transform t in go.transform.children.ToList())
                foreach (GameObject g in Hierarchy(t.gameObject)) yield return g;
        }

        internal static IEnumerable<GameObject> Active() { return objects.Where(g => g.activeInHierarchy).ToList(); }

        static IEnumerable<Component> Running()
        {
            return Active().SelectMany(g => g.components).Where(c => c.started && Enabled(c)).ToList();
        }

        static bool Enabled(Component c) { return c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled); }

        static void Broadcast(string message)
        {
            foreach (Component c in Running())
                if (!c.destroyed && Enabled(c)) Send(c, message);
        }

        // Host: sends a message to every script of the scene, as Unity's SendMessage and Photon's callbacks do.
        public static void BroadcastAll(string message, params object[] args)
        {
            foreach (Component c in Active().SelectMany(g => g.components).ToList()) Send(c, message, args);
        }

        internal static MethodInfo Method(Type t, string name)
        {
            if (!methods.TryGetValue((t, name), out MethodInfo m))
            {
                for (Type b = t; b != null && m == null; b = b.BaseType)
                    m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
                methods[(t, name)] = m;
            }
            return m;
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            MethodInfo m = Method(c.GetType(), message);
            if (m == null || c.destroyed) return;
            try
            {
                object r = m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
                if (r is IEnumerator e) StartCoroutine((MonoBehaviour)c, e);
            }
            catch (TargetInvocationException ex) { Log(ex.InnerException); }
        }

        internal static void Log(Exception ex)
        {
            errors.Add(ex);
            Console.Error.WriteLine(ex);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            // A coroutine started on an inactive object silently never runs here; Unity refuses it
            // with a logged error.
            if (!owner.gameObject.activeInHierarchy) return co;
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(GameObject go)
        {
            HashSet<GameObject> inside = new HashSet<GameObject>(Hierarchy(go));
            coroutines.RemoveAll(co => inside.Contains(co.owner.gameObject));
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception ex) { Log(ex); more = false; }
            if (!more) { coroutines.Remove(co); return; }
            // Only WaitForSeconds and WaitForSecondsRealtime delay a coroutine; anything else
            // yielded, such as a nested Coroutine, resumes it on the next frame, whereas Unity
            // waits for the nested coroutine to finish.
            co.wakeTime = co.routine.Current is WaitForSeconds w ? Time.timeD + w.seconds : 0;
            co.wakeRealtime = co.routine.Current is WaitForSecondsRealtime r ? Time.realtimeD + r.seconds : 0;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (!coroutines.Contains(co)) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
                if (Time.timeD + 1e-6 < co.wakeTime || Time.realtimeD + 1e-6 < co.wakeRealtime) continue;
                Step(co);
            }
        }

        internal static void DestroyLater(Object obj, float t)
        {
            if (obj != null) destroys.Add(new KeyValuePair<double, Object>(Time.timeD + t, obj));
        }

        static void DoDestroys()
        {
            foreach (var d in destroys.ToList())
            {
                if (d.Key > Time.timeD + 1e-6) continue;
                destroys.Remove(d);
                if (d.Value is GameObject g) DestroyNow(g);
                else if (d.Value is Component c && !c.destroyed)
                {
                    if (c.awoken) Send(c, "OnDestroy");
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
        }

        // Ends a hierarchy at once: OnDestroy for what woke, then out of the scene.
        internal static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            List<GameObject> all = Hierarchy(go).ToList();
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToList())
                    if (c.awoken) Send(c, "OnDestroy");
            StopCoroutines(go);
            go.transform.SetParent(null, true);
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
                objects.Remove(g);
                pending.Remove(g);
                toStart.RemoveAll(c => c.gameObject == g);
            }
        }

        // Instantiate: deep copy of the hierarchy; references into it point into the copy.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Action<GameObject> beforeWake = null)
        {
            // Only GameObjects can be cloned here: a Component passed to Instantiate fails this
            // cast, whereas Unity clones the component's whole GameObject and returns the matching
            // component of the copy.
            GameObject src = (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(src, null, map);
            copy.name = src.name + "(Clone)";
            if (position.HasValue) { copy.transform.localPosition = position.Value; copy.transform.localRotation = rotation.Value; }
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            beforeWake?.Invoke(copy);
            if (!loading)
                foreach (GameObject g in Hierarchy(copy)) WakeObject(g);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name, src.transform.GetType()) { tag = src.tag, layer = src.layer };
            g.SetActive(src.activeSelf);
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            if (parent != null) g.transform.SetParent(parent, false);
            foreach (Component c in src.components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (Transform t in src.transform.children) CopyTree(t.gameObject, g.transform, map);
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Copies every public field of script classes and every field declared by
                    // UnityEngine types; Unity's Instantiate copies serialized fields instead, so
                    // it also copies private [SerializeField] fields and skips public
                    // [NonSerialized] ones.
                    if (!f.IsPublic && !(t.Namespace ?? "").StartsWith("UnityEngine")) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            // Arrays get a new copy with their elements remapped, but any other reference, such as
            // a List, stays shared with the original, while Unity gives the clone its own
            // serialized lists.
            if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return v;
        }
    }

    public static class Time
    {
        internal static double timeD, realtimeD;
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Reset() { timeD = realtimeD = 0; timeScale = 1; deltaTime = 0; frameCount = 0; }
        internal static void Advance()
        {
            // Each frame advances game time by exactly 0.02 seconds times timeScale and realtime
            // by exactly 0.02, where Unity measures the real elapsed time.
            deltaTime = Engine.FrameTime * timeScale;
            timeD += deltaTime;
            realtimeD += Engine.FrameTime;
            frameCount++;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get { return Engine.sceneName; } }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene(); }
    }
}
