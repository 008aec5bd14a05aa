// Stand-in for Unity's script life cycle (UnityEngine.CoreModule): MonoBehaviour with Awake, Start, Update
// and OnGUI, coroutines and Invoke on game time, Time, Debug and Resources; and Engine, the few entries the
// host program needs to play Unity's part: build scenes, run frames, register assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Coroutine(IEnumerator routine) { stack.Push(routine); }

        /// <summary>Runs the routine up to its next yield; false once it has ended.</summary>
        internal bool Step()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext()) { stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                return true;
            }
            return false;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(routine);
            if (c.Step()) coroutines.Add(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine) => coroutines.Remove(routine);
        public void StopAllCoroutines() => coroutines.Clear();

        public void Invoke(string methodName, float time) =>
            Engine.invokes.Add((this, methodName, Time.time + time));

        public static void print(object message) => Debug.Log(message);

        internal override void ResetInstance()
        {
            awoken = started = false;
            coroutines = new List<Coroutine>();
        }

        internal void Send(string message)
        {
            MethodInfo m = Engine.FindMethod(GetType(), message);
            if (m != null) Engine.Guard(GetType().Name + "." + message, () => m.Invoke(this, null));
        }
    }

    public static class Time
    {
        public static float deltaTime => Engine.FrameTime;
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static Object Load(string path, Type systemTypeInstance) =>
            assets.TryGetValue(path, out Object o) && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        /// <summary>Host entry: what Resources.Load(path) answers.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) Engine.MakeAsset(go);
            assets[path] = asset;
        }
    }

    /// <summary>Host entries: scenes, frames and assets. Not part of Unity's API.</summary>
    public static class Engine
    {
        public const float FrameTime = 0.05f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        static string pendingScene;

        public static string SceneName { get; private set; }
        /// <summary>Called with the scene's name after each scene load; the builder's absence is said by a null builder.</summary>
        public static event Action<string, bool> SceneLoaded;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        internal static void RequestLoad(string name) => pendingScene = name;

        /// <summary>Destroys the current scene's objects and builds the named scene, then wakes it.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.Where(g => !g.asset && g.transform.parent is null).ToArray()) go.DestroyTree();
            invokes.Clear();
            SceneName = name;
            scenes.TryGetValue(name, out Action build);
            loading = true;
            try { build?.Invoke(); }
            finally { loading = false; }
            foreach (GameObject go in objects.Where(g => g.transform.parent is null).ToArray()) AwakeTree(go);
            SceneLoaded?.Invoke(name, build != null);
        }

        /// <summary>Takes a prefab or Resources object out of the scene: no messages, not found, kept across loads.</summary>
        public static void MakeAsset(GameObject go)
        {
            go.asset = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children) MakeAsset(child.gameObject);
        }

        internal static IEnumerable<GameObject> ActiveObjects() => objects.Where(g => g.activeInHierarchy).ToArray();

        internal static void AwakeTree(GameObject go)
        {
            if (loading || go.asset || !go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (b.awoken || b.destroyed) continue;
                b.awoken = true;
                b.Send("Awake");
            }
            foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToArray();

        /// <summary>Runs one frame: Start, Update, coroutines, Invoke, OnGUI; then input and scene changes.</summary>
        public static void Frame()
        {
            Time.time += FrameTime;
            for (int round = 0; round < 10; round++)
            {
                var toStart = Behaviours().Where(b => !b.started && b.enabled).ToArray();
                if (toStart.Length == 0) break;
                foreach (MonoBehaviour b in toStart)
                {
                    if (b.destroyed || b.started || !b.isActiveAndEnabled) continue;
                    b.started = true;
                    b.Send("Start");
                }
            }
            foreach (MonoBehaviour b in Behaviours()) if (b.started && b.isActiveAndEnabled) b.Send("Update");
            foreach (MonoBehaviour b in Behaviours())
                foreach (Coroutine c in b.coroutines.ToArray())
                    if (b.gameObject.activeInHierarchy && b.coroutines.Contains(c))
                        Guard(b.GetType().Name + " coroutine", () =>
                        {
                            bool alive = false;
                            try { alive = c.Step(); }
                            finally { if (!alive) b.coroutines.Remove(c); }
                        });
            foreach (var call in invokes.Where(i => i.due <= Time.time + 1e-4f).ToArray())
            {
                invokes.Remove(call);
                if (call.target) call.target.Send(call.method);
            }
            foreach (MonoBehaviour b in Behaviours()) if (b.started && b.isActiveAndEnabled) b.Send("OnGUI");
            Input.EndFrame();
            if (pendingScene != null)
            {
                string next = pendingScene;
                pendingScene = null;
                LoadScene(next);
            }
        }

        /// <summary>What the scripts threw, as Unity's console would show it; the host reads and clears it.</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>Host entry: the active objects of the current scene.</summary>
        public static IEnumerable<GameObject> SceneObjects() => ActiveObjects();

        /// <summary>Runs a script's code; like Unity, an exception is logged and the frame goes on.</summary>
        public static void Guard(string where, Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Errors.Add(where + ": " + e.GetType().Name + ": " + e.Message);
                Debug.Log(e);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }
    }
}
