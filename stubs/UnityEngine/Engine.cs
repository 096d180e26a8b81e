// Stand-in for the Unity engine (UnityEngine): the host API (not a Unity type) and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float at; }

        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        // components in the order they woke, waiting for their Start
        static List<Component> startQueue = new List<Component>();
        internal static string pendingScene;
        internal static AsyncOperation pendingOp;
        internal static int building;
        static float fixedTime;
        static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string CurrentScene = "";
        public static bool HasQuit;
        public static List<string> Logs = new List<string>();
        public static List<string> Errors = new List<string>();

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void AddResource(string path, Object obj) { resources[path] = obj; }

        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.template = true;
            objects.Remove(go);
            return go;
        }

        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building > 0) return;
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                for (int j = 0; j < go.components.Count && go.InScene && go.activeInHierarchy; j++)
                    if (!go.components[j].awoken) WakeComponent(go.components[j]);
            }
        }

        public static void PressKey(KeyCode key) { Input.pressed.Add(key); }

        public static List<GameObject> Roots() { return objects.FindAll(g => g.InScene && g.transform._parent == null); }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds * 45f - 0.001f); n > 0; n--) Frame();
        }

        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            scenes.Clear(); resources.Clear(); objects.Clear(); pendingDestroys.Clear(); coroutines.Clear(); invokes.Clear();
            pendingScene = null; pendingOp = null; building = 0; fixedTime = 0;
            ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
            CurrentScene = ""; HasQuit = false; Logs.Clear(); Errors.Clear(); startQueue.Clear();
            PlayerPrefs.DeleteAll(); Input.down.Clear(); Input.pressed.Clear();
            Time.time = Time.deltaTime = Time.timeSinceLevelLoad = 0; Time.timeScale = 1; Time.frameCount = 0;
        }

        public static void Frame(float realSeconds = 1f / 45f)
        {
            float dt = realSeconds * Time.timeScale;
            Time.frameCount++;
            Time.time += dt;
            Time.timeSinceLevelLoad += dt;
            Time.deltaTime = dt;
            Input.down = Input.pressed;
            Input.pressed = new HashSet<KeyCode>();

            foreach (Component c in startQueue.ToArray())
            {
                if (c.destroyed) startQueue.Remove(c);
                if (c.destroyed || !c.Enabled || !c.gameObject.InScene || !c.gameObject.activeInHierarchy) continue;
                startQueue.Remove(c);
                c.started = true;
                if (Message(c, "Start") is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            // This runs as many fixed steps as the elapsed time needs, while Unity limits the time
            // a frame can cover with Time.maximumDeltaTime.
            for (fixedTime += dt; fixedTime >= Time.fixedDeltaTime - 1e-5f; fixedTime -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                ForEach(c => Message(c, "FixedUpdate"));
                Time.deltaTime = dt;
            }
            ForEach(c => Message(c, "Update"));
            for (int i = 0; i < coroutines.Count; i++)
            {
                Coroutine co = coroutines[i];
                if (!co.done && co.frame != Time.frameCount && Alive(co) && Ready(co)) Step(co);
            }
            for (int i = 0; i < invokes.Count; i++)
            {
                Invocation inv = invokes[i];
                if (inv.owner.destroyed) invokes.RemoveAt(i--);
                else if (Time.time >= inv.at)
                {
                    invokes.RemoveAt(i--);
                    if (Method(inv.owner.GetType(), inv.method, false) == null)
                        Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                    else Message(inv.owner, inv.method);
                }
            }
            ForEach(c =>
            {
                try { c.EngineTick(dt); }
                catch (Exception e) { LogException(e, c, "EngineTick"); }
            });
            ForEach(c => Message(c, "LateUpdate"));
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            foreach (Coroutine co in coroutines.FindAll(c => !c.done && c.wait is WaitForEndOfFrame))
                if (Alive(co)) Step(co);
            var due = pendingDestroys.FindAll(p => p.Value <= Time.time);
            pendingDestroys.RemoveAll(p => p.Value <= Time.time);
            foreach (var p in due) DestroyNow(p.Key);
            string load = pendingScene ?? (pendingOp != null && pendingOp.allowSceneActivation ? pendingOp.scene : null);
            if (load != null)
            {
                pendingScene = null;
                pendingOp = null;
                foreach (GameObject go in objects.ToArray())
                    if (go.InScene && go.transform._parent == null && !go.kept) DestroyNow(go);
                CurrentScene = load;
                Time.timeSinceLevelLoad = 0;
                Build(scenes[load]);
            }
            objects.RemoveAll(g => g.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        // every started live component of an active scene object (Behaviours only when enabled), in creation order
        static void ForEach(Action<Component> action)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                for (int j = 0; j < go.components.Count && go.InScene; j++)
                {
                    Component c = go.components[j];
                    if (c.started && !c.destroyed && c.Enabled && go.InScene && go.activeInHierarchy) action(c);
                }
            }
        }

        internal static List<GameObject> Live() { return objects.FindAll(g => g.InScene); }

        internal static bool Known(string scene)
        {
            if (scenes.ContainsKey(scene)) return true;
            Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings.");
            return false;
        }

        internal static void WakeComponent(Component c)
        {
            c.awoken = true;
            startQueue.Add(c);
            Message(c, "Awake");
            if (c.Enabled && !c.destroyed && c.gameObject.activeInHierarchy) Message(c, "OnEnable");
        }

        // the object became active (wakes or re-enables its hierarchy) or inactive (disables it, stops coroutines)
        internal static void ActiveChanged(GameObject go, bool active, bool root = true)
        {
            if (!root && !go.self) return;
            foreach (Component c in go.components.ToArray())
            {
                if (active && !go.activeInHierarchy) return;
                if (active && !c.awoken) { if (building == 0) WakeComponent(c); }
                else if (c.awoken && c.Enabled && !c.destroyed) Message(c, active ? "OnEnable" : "OnDisable");
            }
            foreach (Transform t in go.transform.children.ToArray()) ActiveChanged(t.gameObject, active, false);
            if (!active)
                foreach (Coroutine co in coroutines)
                    if (co.owner.gameObject == go) co.done = true;
        }

        internal static void Wake(GameObject root) { if (root.activeInHierarchy) ActiveChanged(root, true); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.transform._parent != null) go.transform._parent.children.Remove(go.transform);
                Kill(go, go.activeInHierarchy);
            }
            else if (obj is Component c)
            {
                if (c.awoken && c.Enabled && c.gameObject.activeInHierarchy) Message(c, "OnDisable");
                if (c.awoken) Message(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Kill(GameObject go, bool active)
        {
            active = active && go.self;
            Component[] all = go.components.ToArray();
            foreach (Component c in all)
                if (active && c.awoken && c.Enabled) Message(c, "OnDisable");
            foreach (Component c in all)
                if (c.awoken) Message(c, "OnDestroy");
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform t in go.transform.children.ToArray()) Kill(t.gameObject, active);
        }

        internal static void Log(string line, bool error)
        {
            Console.WriteLine(error ? "Error: " + line : line);
            Logs.Add(line);
            if (error) Errors.Add(line);
        }

        static void LogException(Exception e, Component c, string method)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Log(e.GetType().Name + ": " + e.Message + " (in " + c.GetType().Name + "." + method + ")", true);
        }

        // Unity messages: the first class from the most derived upward that declares the method, any visibility
        internal static MethodInfo Method(Type type, string name, bool withArg)
        {
            var key = (type, name, withArg);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.Name == name ? m.GetParameters().Length : -1;
                    if (n == 0 && found == null || n == 1 && withArg) found = m;
                }
            methods[key] = found;
            return found;
        }

        internal static object Message(Component c, string name)
        {
            MethodInfo m = Method(c.GetType(), name, false);
            return m == null ? null : Call(c, m, null);
        }

        // SendMessage: true when the component has the method
        internal static bool Send(Component c, string name, object value)
        {
            MethodInfo m = Method(c.GetType(), name, value != null);
            if (m == null) return false;
            Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            return true;
        }

        static object Call(Component c, MethodInfo m, object[] args)
        {
            try { return m.Invoke(c, args); }
            catch (Exception e) { LogException(e, c, m.Name); return null; }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static bool Alive(Coroutine co)
        {
            if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
            return !co.done;
        }

        static bool Ready(Coroutine co)
        {
            if (co.wait is WaitForSeconds) return Time.time >= co.until;
            if (co.wait is WaitForEndOfFrame) return false;
            if (co.wait is Coroutine inner) return inner.done;
            // A coroutine waiting on a scene operation resumes here as soon as
            // allowSceneActivation is true, even before the scene is loaded at the end of the
            // frame, whereas Unity resumes it only once the operation is done.
            if (co.wait is AsyncOperation op) return op.allowSceneActivation;
            return true;
        }

        static void Step(Coroutine co)
        {
            co.frame = Time.frameCount;
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
                co.wait = co.routine.Current;
            }
            catch (Exception e) { LogException(e, co.owner, "coroutine"); co.done = true; return; }
            if (co.wait is IEnumerator nested) co.wait = StartCoroutine(co.owner, nested);
            if (co.wait is WaitForSeconds w) co.until = Time.time + w.seconds;
        }
    }
}
