// Stand-in for the Unity engine's player loop: object lifecycle and messages by reflection, scenes,
// coroutines, Invoke, end-of-frame Destroy, Instantiate's copy, and the host's handles (register scenes
// and Resources, hold keys, run a frame). Not Unity's code: a plain loop the example and tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class SceneData
        {
            public string name;
        }

        sealed class CoroutineRun
        {
            public MonoBehaviour owner;
            public Coroutine handle;
            public object wait;
            public float resumeAt;
            public int steppedFrame;
        }

        sealed class InvokeRun
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        /// <summary>
        /// Time is always FrameCount times this fixed step, so frame 30 reads 0.5 seconds. This is
        /// unlike Unity, where Time.time follows real elapsed time and frames vary in length.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Action> sceneOps = new List<Action>();
        static readonly List<CoroutineRun> coroutines = new List<CoroutineRun>();
        static readonly List<InvokeRun> invokes = new List<InvokeRun>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();
        static SceneData building;
        static List<MonoBehaviour> held;
        static bool buildingAsset;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), previousKeys = new HashSet<KeyCode>();

        public static int FrameCount { get; private set; }
        public static float Time { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static string PersistentDataPath { get; set; } = ".";

        /// <summary>Forgets every object, scene, resource and setting: a fresh engine (tests run one at a time).</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); scenes.Clear(); toDestroy.Clear(); sceneOps.Clear();
            coroutines.Clear(); invokes.Clear(); sceneBuilders.Clear(); resources.Clear();
            keys.Clear(); previousKeys.Clear();
            building = null; held = null; buildingAsset = false;
            FrameCount = 0; Time = 0f; QuitRequested = false;
            LayerMask.Reset(); PlayerPrefs.Forget(); Physics2D.Reset();
            AudioListener.volume = 1f; Screen.Reset();
        }

        public static void RegisterScene(string name, Action build) => sceneBuilders[name] = build;
        public static void RegisterResource(string path, Object asset) => resources[path] = asset;
        internal static Object LoadResource(string path) => resources.TryGetValue(path, out Object o) ? o : null;
        public static void AddLayer(string name) => LayerMask.Add(name);

        /// <summary>Builds objects that are assets (prefabs): in no scene, never woken, never updated.</summary>
        public static T Asset<T>(Func<T> build)
        {
            buildingAsset = true;
            try { return build(); } finally { buildingAsset = false; }
        }

        /// <summary>The keys held in the frames that follow.</summary>
        public static void Hold(params KeyCode[] held)
        {
            keys.Clear();
            foreach (KeyCode k in held) keys.Add(k);
        }

        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(g => !g.destroyed);

        internal static void Register(GameObject g)
        {
            if (buildingAsset) { g.isAsset = true; return; }
            g.ownScene = building ?? scenes.FirstOrDefault();
            objects.Add(g);
        }

        // ---- components and lifecycle ----

        internal static Component AddComponent(GameObject g, Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
                if (g.GetComponent(req.m_Type0) == null) AddComponent(g, req.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = g;
            g.components.Add(c);
            Serialization.FillDefaults(c);
            if (c is MonoBehaviour b) Adopt(b);
            return c;
        }

        static void Adopt(MonoBehaviour b)
        {
            if (b.go.isAsset) return;
            behaviours.Add(b);
            if (held != null) { b.heldForScene = true; held.Add(b); return; }
            if (b.go.activeInHierarchy) Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (b.awoken || b.destroyed || b.heldForScene || b.go.isAsset) return;
            b.awoken = true;
            Send(b, "Awake");
            if (b.enabled_ && b.go.activeInHierarchy) Enable(b);
        }

        static void Enable(MonoBehaviour b)
        {
            if (b.onEnableCalled || b.destroyed) return;
            b.onEnableCalled = true;
            Send(b, "OnEnable");
        }

        static void Disable(MonoBehaviour b)
        {
            if (!b.onEnableCalled) return;
            b.onEnableCalled = false;
            Send(b, "OnDisable");
        }

        /// <summary>Wakes the behaviours held while a scene was built or a copy was made.</summary>
        static void Release(List<MonoBehaviour> held)
        {
            foreach (MonoBehaviour b in held) b.heldForScene = false;
            foreach (MonoBehaviour b in held) if (b.go.activeInHierarchy) Wake(b);
        }

        static IEnumerable<MonoBehaviour> Subtree(GameObject g)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) yield return b;
            foreach (Transform child in g.transform.children.ToList())
                foreach (MonoBehaviour b in Subtree(child.gameObject)) yield return b;
        }

        internal static void SetActive(GameObject g, bool value)
        {
            if (g.activeSelf_ == value) return;
            g.activeSelf_ = value;
            if (g.isAsset) return;
            foreach (MonoBehaviour b in Subtree(g).ToList())
            {
                if (value && b.go.activeInHierarchy)
                {
                    if (!b.awoken) Wake(b);
                    else if (b.enabled_) Enable(b);
                }
                else if (!value && b.onEnableCalled)
                {
                    StopCoroutines(b);
                    Disable(b);
                }
            }
        }

        internal static void SetEnabled(Behaviour c, bool value)
        {
            if (c.enabled_ == value) return;
            c.enabled_ = value;
            if (!(c is MonoBehaviour b) || !b.awoken || b.destroyed || !b.go.activeInHierarchy) return;
            if (value) Enable(b);
            else Disable(b);
        }

        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed || toDestroy.Contains(obj)) return;
            toDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (MonoBehaviour b in Subtree(g).ToList()) Retire(b);
                var all = new List<GameObject>();
                void Collect(GameObject x) { all.Add(x); foreach (Transform t in x.transform.children) Collect(t.gameObject); }
                Collect(g);
                g.transform.parent_?.children.Remove(g.transform);
                foreach (GameObject x in all)
                {
                    x.destroyed = true;
                    foreach (Component c in x.components) c.destroyed = true;
                }
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b) Retire(b);
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Retire(MonoBehaviour b)
        {
            if (b.destroyed) return;
            Disable(b);
            if (b.awoken) Send(b, "OnDestroy");
            StopCoroutines(b);
            b.destroyed = true;
        }

        // ---- messages ----

        internal static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            if (messageCache.TryGetValue((type, name, argCount), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            return messageCache[(type, name, argCount)] = found;
        }

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = FindMessage(b.GetType(), message, args.Length);
            if (m == null) return;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void SendToObject(GameObject g, string message, object arg)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed && b.awoken) Send(b, message, arg);
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var run = new CoroutineRun { owner = owner, handle = new Coroutine { routine = routine } };
            coroutines.Add(run);
            Step(run);
            return run.handle;
        }

        static void Step(CoroutineRun run)
        {
            run.steppedFrame = FrameCount;
            bool more;
            try { more = run.handle.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { run.handle.done = true; return; }
            run.wait = run.handle.routine.Current;
            if (run.wait is WaitForSeconds w) run.resumeAt = Time + w.seconds;
        }

        static bool Ready(CoroutineRun run)
        {
            if (run.steppedFrame == FrameCount) return false;
            switch (run.wait)
            {
                case WaitForSeconds _: return Time + 1e-4f >= run.resumeAt;
                case AsyncOperation op: return op.isDone;
                case Coroutine inner: return inner.done;
                // WaitForEndOfFrame falls to this default, so in this stub a coroutine yielding it
                // resumes in the next frame after Update. Unity instead resumes it at the end of
                // the same frame, after rendering.
                default: return true;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (CoroutineRun run in coroutines.Where(r => r.owner == (object)owner)) run.handle.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) =>
            invokes.Add(new InvokeRun { owner = owner, method = method, due = Time + delay });

        // ---- scenes ----

        internal static void QueueSceneOp(Action op) => sceneOps.Add(op);

        internal static bool HasScene(string name) => sceneBuilders.ContainsKey(name);

        internal static void BuildScene(string name)
        {
            Action build = sceneBuilders[name];
            var scene = new SceneData { name = name };
            scenes.Add(scene);
            var outerBuilding = building;
            var outerHeld = held;
            building = scene;
            held = new List<MonoBehaviour>();
            List<MonoBehaviour> woken = held;
            try { build(); }
            finally { building = outerBuilding; held = outerHeld; }
            Release(woken);
        }

        internal static void UnloadScene(SceneData scene)
        {
            foreach (GameObject g in objects.Where(g => !g.destroyed && g.transform.parent_ == null && g.ownScene == scene).ToList())
                DestroyNow(g);
            scenes.Remove(scene);
        }

        /// <summary>Loads the first scene, as the player does at start (it wakes at once).</summary>
        public static void Start(string firstScene) => BuildScene(firstScene);

        // ---- the frame ----

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.awoken && b.enabled_ && b.go.activeInHierarchy;

        static void SendToStarted(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
                if (Runs(b) && b.started) Send(b, message);
        }

        /// <summary>Runs one frame with the keys held now.</summary>
        public static void Frame()
        {
            Time = FrameCount * FrameTime;
            foreach (MonoBehaviour b in behaviours.ToList())
                if (Runs(b) && !b.started) { b.started = true; Send(b, "Start"); }
            // This stub sends FixedUpdate exactly once per frame, followed by one physics step.
            // Unity runs zero or several fixed steps per frame, depending on the time that has
            // passed.
            SendToStarted("FixedUpdate");
            Physics2D.Step();
            SendToStarted("Update");
            foreach (CoroutineRun run in coroutines.ToList())
            {
                if (run.handle.done) continue;
                if (run.owner.destroyed || !run.owner.go.activeInHierarchy) { run.handle.done = true; continue; }
                if (Ready(run)) Step(run);
            }
            coroutines.RemoveAll(r => r.handle.done);
            foreach (InvokeRun inv in invokes.ToList())
            {
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (Time + 1e-4f < inv.due) continue;
                invokes.Remove(inv);
                Send(inv.owner, inv.method);
            }
            SendToStarted("LateUpdate");
            Camera.Render();
            EndOfFrame();
            previousKeys.Clear();
            previousKeys.UnionWith(keys);
            FrameCount++;
        }

        static void EndOfFrame()
        {
            while (toDestroy.Count > 0)
            {
                List<Object> batch = toDestroy.ToList();
                toDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            while (sceneOps.Count > 0)
            {
                List<Action> ops = sceneOps.ToList();
                sceneOps.Clear();
                foreach (Action op in ops) op();
            }
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                Serialization.CopyFields(so, copy, new Dictionary<Object, Object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject source = original is Component comp ? comp.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            var outerHeld = held;
            if (building == null) held = new List<MonoBehaviour>();
            List<MonoBehaviour> created = held;
            GameObject clone;
            try
            {
                clone = CloneTree(source, map);
                clone.name = source.name + "(Clone)";
                if (parent != null) clone.transform.SetParent(parent, false);
                if (position.HasValue) clone.transform.position = position.Value;
                if (rotation.HasValue) clone.transform.localRotation = rotation.Value;
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component from && !(from is Transform))
                        Serialization.CopyFields(from, pair.Value, map);
            }
            finally { held = outerHeld; }
            if (building == null) Release(created);
            return original is Component ? map[original] : clone;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name) { layer = source.layer, tag = source.tag };
            g.activeSelf_ = source.activeSelf_;
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.localPosition_ = source.transform.localPosition_;
            g.transform.localRotation_ = source.transform.localRotation_;
            g.transform.localScale_ = source.transform.localScale_;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = g;
                g.components.Add(copy);
                if (c is Behaviour bc) ((Behaviour)copy).enabled_ = bc.enabled_;
                map[c] = copy;
                if (copy is MonoBehaviour b) Adopt(b);
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parent_ = g.transform;
                g.transform.children.Add(childCopy.transform);
            }
            return g;
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal bool done;
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
