// Plain stand-in for the Unity engine's player loop: own code, written from what the game's scripts
// rely on. Engine runs the life cycle (Awake, OnEnable, Start, Update, ...), coroutines and scene
// loads; EngineHost is the small API through which the host program (the example or a test) plays
// the part of the engine: it advances frames, loads scenes, moves the mouse and keeps prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// HOST-ONLY: what the engine itself does in a real player. Only the host program and tests call it.
    /// </summary>
    public static class EngineHost
    {
        /// <summary>Registers the code that builds a scene, under its build index and name.</summary>
        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            Engine.scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
        }

        /// <summary>Unloads every object and builds the scene at once, as starting the player does.</summary>
        public static void LoadScene(int buildIndex)
        {
            Engine.quit = false;
            Engine.Load(buildIndex);
        }

        /// <summary>Runs one frame that lasts deltaTime seconds.</summary>
        public static void Frame(float deltaTime) { Engine.Frame(deltaTime); }

        /// <summary>Keeps a built object as a prefab template: outside the scene, never found or called.</summary>
        public static void MakePrefab(GameObject root) { root.template = true; }

        /// <summary>Moves the mouse and sets its left button.</summary>
        public static void SetMouse(Vector3 position, bool pressed)
        {
            Input.mousePosition = position;
            Engine.mousePressed = pressed;
        }

        /// <summary>Tells the scripts the app goes to (true) or comes back from (false) the background.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (Behaviour b in Engine.behaviours.ToArray()) if (b.enableCalled) Engine.Call(b, "OnApplicationPause", paused);
        }

        /// <summary>The platform the player reports: a desktop one unless the host says otherwise.</summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        /// <summary>Set when a script called Application.Quit: the host ends its loop.</summary>
        public static bool quitRequested { get { return Engine.quit; } }

        /// <summary>Runs frames as the editor does: only [ExecuteInEditMode] behaviours are called.</summary>
        public static bool editMode
        {
            get { return Engine.editMode; }
            set { Engine.editMode = value; }
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static bool loading, quit, editMode, mousePressed, mouseWasPressed;
        internal static int frame, sceneIndex = -1, pendingScene = -1;

        internal static void Load(int buildIndex)
        {
            if (!scenes.ContainsKey(buildIndex)) throw new ArgumentException("Scene " + buildIndex + " couldn't be loaded because it has not been added to the build settings");
            pendingScene = -1;
            foreach (GameObject go in objects.ToArray()) if (go && go.transform.parent == null) DestroyGameObject(go);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            sceneIndex = buildIndex;
            loading = true;
            try { scenes[buildIndex].Value(); }
            finally { loading = false; }
            foreach (GameObject go in objects.ToArray()) if (go && go.transform.parent == null) Refresh(go);
        }

        internal static void Frame(float deltaTime)
        {
            if (pendingScene >= 0) Load(pendingScene);
            frame++;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            Input.mouseDown = mousePressed && !mouseWasPressed;
            mouseWasPressed = mousePressed;

            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b && b.enableCalled && !b.started && Runs(b))
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            }
            Physics.UpdateTriggers();
            Resume(typeof(WaitForFixedUpdate));
            Each("Update");
            Resume(null);
            Camera.RenderAll();
            Resume(typeof(WaitForEndOfFrame));
            foreach (KeyValuePair<Object, float> pair in destroyQueue.ToArray())
            {
                if (pair.Value > Time.time) continue;
                destroyQueue.Remove(pair);
                Object.DestroyImmediate(pair.Key);
            }
            if (pendingScene >= 0) Load(pendingScene);
        }

        static void Each(string message)
        {
            foreach (Behaviour b in behaviours.ToArray()) if (b && b.enableCalled && b.started && Runs(b)) Call(b, message, null);
        }

        static void Resume(Type phase)
        {
            foreach (Coroutine co in coroutines.ToArray()) if (co.Ready(phase)) co.Step();
        }

        /// <summary>
        /// Brings every behaviour under go in line with its object's active state: Awake the first
        /// time it is active, then OnEnable or OnDisable on a change.
        /// </summary>
        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) if (c is Behaviour b) Refresh(b);
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void Refresh(Behaviour b)
        {
            GameObject go = b.gameObject;
            if (!b || !go || loading || go.IsTemplate || !Runs(b)) return;
            bool active = go.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake", null);
                if (!b) return;
            }
            bool on = go.activeInHierarchy && b.enabledValue;
            if (on && !b.enableCalled)
            {
                b.enableCalled = true;
                Call(b, "OnEnable", null);
            }
            else if (!on && b.enableCalled)
            {
                b.enableCalled = false;
                Call(b, "OnDisable", null);
            }
            if (!go.activeInHierarchy && b is MonoBehaviour mb) mb.StopAllCoroutines();
        }

        static bool Runs(Behaviour b)
        {
            return !editMode || b.GetType().IsDefined(typeof(ExecuteInEditMode), true);
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray()) DestroyGameObject(child.gameObject);
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            go.transform.AttachTo(null);
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b)
            {
                if (b.enableCalled)
                {
                    b.enableCalled = false;
                    Call(b, "OnDisable", null);
                }
                if (b.awoken) Call(b, "OnDestroy", null);
                if (b is MonoBehaviour mb) mb.StopAllCoroutines();
                behaviours.Remove(b);
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        /// <summary>Calls a message by name, private or public, with no argument or one, as the engine does.</summary>
        internal static void Call(Behaviour b, string name, object arg)
        {
            string key = b.GetType().FullName + "." + name;
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = b.GetType(); t != null && method == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1) { method = m; break; }
                    }
                }
                methods[key] = method;
            }
            if (method == null) return;
            try
            {
                object result = method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine && b is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    /// <summary>A running coroutine: a stack of iterators, the innermost on top, and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingFor;
        float resumeAt;
        int steppedFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
            Engine.coroutines.Add(this);
        }

        internal bool Ready(Type phase)
        {
            if (done) return false;
            if (!owner || !owner.gameObject.activeInHierarchy)
            {
                Stop();
                return false;
            }
            if (waitingFor is WaitForEndOfFrame) return phase == typeof(WaitForEndOfFrame);
            if (waitingFor is WaitForFixedUpdate) return phase == typeof(WaitForFixedUpdate);
            if (phase != null || steppedFrame == Engine.frame) return false;
            if (waitingFor is Coroutine other) return other.done;
            if (waitingFor is WaitForSecondsRealtime || waitingFor is WaitForSeconds)
            {
                return (waitingFor is WaitForSeconds ? Time.time : Time.realtimeSinceStartup) >= resumeAt;
            }
            return true;
        }

        internal void Step()
        {
            steppedFrame = Engine.frame;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) Stop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitingFor = top.Current;
                if (waitingFor is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                if (waitingFor is WaitForSecondsRealtime r) resumeAt = Time.realtimeSinceStartup + r.seconds;
                return;
            }
        }

        internal void Stop()
        {
            done = true;
            Engine.coroutines.Remove(this);
            owner?.coroutines.Remove(this);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale = 1f;
    }
}
