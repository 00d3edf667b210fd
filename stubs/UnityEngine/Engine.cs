// Stand-in for Unity's engine: the player loop. Not a Unity API: the host (and the tests) drive it.
// It keeps the scene's objects, sends the life cycle messages found by reflection, runs frames,
// coroutines, Invoke, fixed steps and end-of-frame destroys, and loads the host's scene builders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due, repeat;
        }

        sealed class RefEq : IEqualityComparer<Object>
        {
            public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(Object o) { return RuntimeHelpers.GetHashCode(o); }
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> all = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<Object, float> destroys = new Dictionary<Object, float>(new RefEq());
        static readonly List<Action> later = new List<Action>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int pendingScene = -1;
        static AsyncOperation pendingOperation;
        static int assetDepth;
        static int counter;
        static float fixedTime;
        internal static int loading;

        /// <summary>The build's scene index now loaded, -1 before the first load.</summary>
        public static int scene { get; private set; } = -1;
        /// <summary>True once Application.Quit has run: the host ends its loop.</summary>
        public static bool quit { get; internal set; }
        /// <summary>Exceptions thrown by the game's scripts, which are logged and do not stop the frame (as in Unity).</summary>
        public static int exceptions { get; internal set; }

        /// <summary>Registers the builder that creates a scene's objects, as the engine would load them.</summary>
        public static void RegisterScene(int index, Action build) { scenes[index] = build; }

        /// <summary>Objects created inside this scope are assets (prefabs): not in the scene, with no messages.</summary>
        public static IDisposable Assets() { assetDepth++; return new Scope(); }
        sealed class Scope : IDisposable { public void Dispose() { assetDepth--; } }

        /// <summary>Forgets everything: scenes, objects, prefabs, time, input and the in-memory prefs.</summary>
        public static void Reset()
        {
            objects.Clear(); all.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); later.Clear();
            scenes.Clear(); pendingScene = -1; pendingOperation = null; scene = -1; quit = false; exceptions = 0;
            loading = 0; assetDepth = 0; fixedTime = 0;
            Time.Reset(); Input.Reset(); Resources.Reset(); PlayerPrefs.Reload();
            AudioListener.volume = 1f;
            AndroidJavaObject.Reset();
            Advertisements.Advertisement.Reset();
            Purchasing.UnityPurchasing.Reset();
        }

        internal static void Register(GameObject go)
        {
            if (assetDepth > 0) return;
            go.inScene = true;
            go.order = counter++;
            objects.Add(go);
        }

        internal static void RegisterComponent(Component c) { if (c.gameObject.inScene) all.Add(c); }

        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(o => !o.destroyed).ToList(); }

        /// <summary>The scene's objects, inactive ones included, in the order they were created.</summary>
        public static GameObject[] Objects() { return SceneObjects().ToArray(); }

        internal static void Later(Action action) { later.Add(action); }

        // ---- messages --------------------------------------------------------------------------

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a method by name, as SendMessage and the life cycle do; a script's exception is logged.</summary>
        public static bool Message(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] pass = ps.Length == 0 ? new object[0] : ps.Select((p, i) => i < args.Length ? args[i] : (p.HasDefaultValue ? p.DefaultValue : null)).ToArray();
            try { m.Invoke(b, pass); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        // ---- life cycle ------------------------------------------------------------------------

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || b.awoken || c.destroyed) return;
            b.awoken = true;
            if (b is MonoBehaviour mb) Message(mb, "Awake");
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            if (b.onEnabled) return;
            b.onEnabled = true;
            if (b is MonoBehaviour mb) Message(mb, "OnEnable");
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.onEnabled) return;
            b.onEnabled = false;
            if (b is MonoBehaviour mb) Message(mb, "OnDisable");
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList())
                if (c is Behaviour b && !c.destroyed)
                {
                    if (!b.awoken) Wake(b);
                    else if (b.enabled && go.activeInHierarchy) Enable(b);
                }
            foreach (Transform child in go.transform.children.ToList()) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToList())
                if (c is Behaviour b) Disable(b);
            foreach (Coroutine co in coroutines) if (co.owner.gameObject == go) co.done = true;
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        /// <summary>Awake/OnEnable or OnDisable where an object's active state in the hierarchy changed
        /// (SetActive, a new parent).</summary>
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (!go.inScene || loading > 0) return;
            if (!wasActive && go.activeInHierarchy) Activate(go);
            else if (wasActive && !go.activeInHierarchy) Deactivate(go);
        }

        /// <summary>Awake and OnEnable for what was created while they were held back (scene load, Instantiate).</summary>
        internal static void ActivatePending()
        {
            if (loading > 0) return;
            foreach (Component c in all.ToList())
                if (c is Behaviour b && !b.awoken && !c.destroyed && c.gameObject.activeInHierarchy) Wake(b);
        }

        internal static void StopCoroutines(MonoBehaviour b) { foreach (Coroutine co in coroutines) if (co.owner == b) co.done = true; }

        internal static void QueueDestroy(Object obj, float at)
        {
            if (destroys.TryGetValue(obj, out float t) && t <= at) return;
            destroys[obj] = at;
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                if (go.inScene && go.activeInHierarchy) foreach (Component c in go.components) if (c is Behaviour b) Disable(b);
                foreach (Component c in go.components.ToList()) Gone(c);
                go.transform.Attach(null);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b) Disable(b);
                Gone(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Gone(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken) Message(mb, "OnDestroy");
            if (c is MonoBehaviour owner) { StopCoroutines(owner); invokes.RemoveAll(i => i.owner == owner); }
            c.destroyed = true;
            all.Remove(c);
        }

        // ---- scenes ----------------------------------------------------------------------------

        internal static void LoadScene(int index)
        {
            if (!scenes.ContainsKey(index)) throw new ArgumentException("Scene " + index + " is not in the build");
            pendingScene = index;
        }

        internal static AsyncOperation LoadSceneAsync(int index)
        {
            if (!scenes.ContainsKey(index)) throw new ArgumentException("Scene " + index + " is not in the build");
            pendingOperation = new AsyncOperation();
            AsyncOperation op = pendingOperation;
            // The load takes two frames whatever the scene: progress reaches 0.9 on the next frame
            // and the load happens on the frame after. A newer LoadSceneAsync replaces
            // pendingOperation, so an earlier one that has not yet loaded never loads and never
            // reports isDone, whereas in Unity each requested load takes place.
            Later(() => { op.progress = 0.9f; Later(() => { if (op == pendingOperation) { pendingScene = index; } }); });
            return op;
        }

        static void DoLoadScene()
        {
            int index = pendingScene;
            pendingScene = -1;
            AsyncOperation op = pendingOperation;
            pendingOperation = null;
            // Every root object is destroyed on a load; in Unity, objects marked with
            // DontDestroyOnLoad survive it.
            foreach (GameObject go in SceneObjects().Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
            destroys.Clear();
            coroutines.RemoveAll(c => c.owner.destroyed);
            scene = index;
            loading++;
            try { scenes[index](); }
            finally { loading--; }
            ActivatePending();
            if (op != null) { op.progress = 1f; op.isDone = true; }
        }

        // ---- the frame -------------------------------------------------------------------------

        /// <summary>Runs frames for the given game time at 30 frames a second.</summary>
        public static void Run(float seconds)
        {
            // The frame count is always at least one, and every frame is exactly 1/30 s, so
            // Run(0.05f) rounds 1.5 up to 2 frames of about 0.033 s each.
            for (int i = 0, n = Mathf.Max(1, Mathf.RoundToInt(seconds * 30f)); i < n && !quit; i++) Frame(1f / 30f);
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Frame(float dt)
        {
            Time.BeginFrame(dt);
            if (pendingScene >= 0) DoLoadScene();
            List<Action> now = later.ToList();
            later.Clear();
            foreach (Action a in now)
            {
                try { a(); } catch (Exception e) { Debug.LogException(e); }
            }
            if (pendingScene >= 0) DoLoadScene();

            foreach (MonoBehaviour b in Live())
                if (!b.started && b.isActiveAndEnabled && b.awoken && !b.destroyed) { b.started = true; Message(b, "Start"); }
            SendStarted("Update");
            ResumeCoroutines(false);
            RunInvokes();
            SendStarted("LateUpdate");
            foreach (Component c in all.ToList()) if (!c.destroyed && c.gameObject.activeInHierarchy) c.Advance(Time.deltaTime);

            // Fixed steps run here after Update and LateUpdate, unlike Unity, where FixedUpdate
            // comes before Update in a frame. Leftover time carries over: at 1/30 s frames and
            // 0.02 s steps, the first frame runs one step and keeps about 0.013 s, and the next
            // frame runs two.
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.inFixed = true;
                SendStarted("FixedUpdate");
                foreach (Component c in all.ToList()) if (!c.destroyed && c.gameObject.activeInHierarchy) c.Step(Time.fixedDeltaTime);
                Time.inFixed = false;
            }

            ResumeCoroutines(true);
            foreach (var pair in destroys.Where(p => p.Value <= Time.time).ToList())
            {
                destroys.Remove(pair.Key);
                DestroyNow(pair.Key);
            }
            coroutines.RemoveAll(c => c.done);
            Input.EndFrame();
        }

        static List<MonoBehaviour> Live() { return all.OfType<MonoBehaviour>().ToList(); }

        /// <summary>A per-frame message to each started behaviour that is active and enabled.</summary>
        static void SendStarted(string message)
        {
            foreach (MonoBehaviour b in Live()) if (b.started && b.isActiveAndEnabled && !b.destroyed) Message(b, message);
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
                if (co.Ready(endOfFrame)) co.Resume();
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.Where(i => i.due <= Time.time).ToList())
            {
                if (i.repeat < 0) invokes.Remove(i); else i.due += Mathf.Max(i.repeat, 0.0001f);
                if (!i.owner.destroyed && i.owner.gameObject.activeInHierarchy) Message(i.owner, i.method);
            }
        }

        // ---- application -----------------------------------------------------------------------

        /// <summary>Sends OnApplicationPause to every active behaviour, as the player does when the app goes to the background and back.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in Live()) if (b.isActiveAndEnabled && !b.destroyed) Message(b, "OnApplicationPause", paused);
            if (paused) PlayerPrefs.Save();
        }

        internal static void Quit()
        {
            if (quit) return;
            foreach (MonoBehaviour b in Live()) if (b.isActiveAndEnabled && !b.destroyed) Message(b, "OnApplicationQuit");
            foreach (GameObject go in SceneObjects().Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
            PlayerPrefs.Save();
            quit = true;
        }
    }
}
