// Stand-in for the Unity player loop: EngineHost (frames driven by the host), Time, coroutines and their yield instructions, Resources, Debug and the attributes.
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
    /// <summary>
    /// EngineHost has no Unity counterpart. The host drives frames itself through Run and Frame,
    /// and Reset clears scene objects, logs, registered resources and time settings.
    /// </summary>
    public static class EngineHost
    {
        internal static bool assetMode, cloning, inFixed;
        internal static double time, realtime, fixedAcc;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> comps = new List<Component>();
        static readonly List<Component> starts = new List<Component>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> timed = new List<KeyValuePair<Object, double>>();
        public static void BeginAsset() { assetMode = true; }
        public static void EndAsset() { assetMode = false; }
        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
                Frame();
        }
        public static void Frame()
        {
            // Every frame advances a fixed 1/60 second, while Unity measures the real time between
            // frames. So Run(n) always moves Time.time by n/60 times timeScale.
            const double dt = 1.0 / 60;
            Time.frameCount++;
            realtime += dt;
            Time.unscaledDeltaTime = (float)dt;
            Time.frameDelta = (float)(dt * Time.timeScale);
            time += dt * Time.timeScale;
            RunStarts();
            fixedAcc += dt * Time.timeScale;
            while (Time.fixedDeltaTime > 0 && fixedAcc >= Time.fixedDeltaTime - 1e-7)
            {
                fixedAcc -= Time.fixedDeltaTime;
                inFixed = true;
                try
                {
                    Broadcast("FixedUpdate");
                    Physics2D.Step(Time.fixedDeltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                finally
                {
                    inFixed = false;
                }
            }
            RunStarts();
            Broadcast("Update");
            foreach (var co in routines.ToArray())
                co.Step();
            routines.RemoveAll(c => c.done);
            Broadcast("LateUpdate");
            for (int i = 0; i < timed.Count; i++)
                if (timed[i].Value <= time + 1e-9)
                {
                    doomed.Add(timed[i].Key);
                    timed.RemoveAt(i--);
                }
            while (doomed.Count > 0)
            {
                var list = doomed.ToArray();
                doomed.Clear();
                foreach (var o in list)
                    DestroyNow(o);
            }
            comps.RemoveAll(c => c.destroyed);
            objects.RemoveAll(g => g.destroyed);
        }
        public static void Reset()
        {
            Debug.logs.Clear();
            foreach (var g in objects.ToArray())
                if (!g.destroyed && (object)g.tr.m_parent == null)
                    DestroyNow(g);
            objects.Clear();
            comps.Clear();
            starts.Clear();
            routines.Clear();
            doomed.Clear();
            timed.Clear();
            Resources.registry.Clear();
            assetMode = cloning = inFixed = false;
            time = realtime = fixedAcc = 0;
            Time.frameCount = 0;
            Time.frameDelta = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
        }
        internal static IEnumerable<T> SceneComponents<T>() where T : class
        {
            var r = new List<T>();
            foreach (var c in comps)
                if (!c.destroyed && c is T t && c.go.activeInHierarchy)
                    r.Add(t);
            return r;
        }
        static void Broadcast(string msg)
        {
            foreach (var c in comps.ToArray())
            {
                if (!c.started || c.destroyed || c is Behaviour b && !b.m_enabled)
                    continue;
                var m = Msg.Get(c.GetType(), msg);
                if (m != null && c.go.activeInHierarchy)
                    Msg.Invoke(c, m, null);
            }
        }
        static void RunStarts()
        {
            if (starts.Count == 0)
                return;
            foreach (var c in starts.ToArray())
            {
                if (c.destroyed)
                    starts.Remove(c);
                else if (c.go.activeInHierarchy && !(c is Behaviour b && !b.m_enabled))
                {
                    starts.Remove(c);
                    c.started = true;
                    Msg.Call(c, "Start");
                }
            }
        }
        internal static void Awaken(Component c)
        {
            c.awoken = true;
            Msg.Call(c, "Awake");
            if (!c.destroyed && c.go.activeInHierarchy && !(c is Behaviour b && !b.m_enabled))
                Msg.Call(c, "OnEnable");
            starts.Add(c);
        }
        internal static void Activate(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
            {
                if (c.destroyed || !g.activeInHierarchy)
                    continue;
                if (!c.awoken)
                    Awaken(c);
                else if (!(c is Behaviour b && !b.m_enabled))
                    Msg.Call(c, "OnEnable");
            }
            foreach (var ch in g.tr.children.ToArray())
                if (ch.go.active && g.activeInHierarchy)
                    Activate(ch.go);
        }
        internal static void Deactivate(GameObject g)
        {
            StopCoroutines(null, g);
            foreach (var c in g.comps.ToArray())
                if (c.awoken && !c.destroyed && !(c is Behaviour b && !b.m_enabled))
                    Msg.Call(c, "OnDisable");
            foreach (var ch in g.tr.children.ToArray())
                if (ch.go.active)
                    Deactivate(ch.go);
        }
        internal static void QueueDestroy(Object o, float t)
        {
            if (t > 0)
                timed.Add(new KeyValuePair<Object, double>(o, time + t));
            else if (!doomed.Contains(o))
                doomed.Add(o);
        }
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed)
                return;
            if (o is GameObject g)
            {
                var p = g.tr.m_parent;
                bool act = g.activeInHierarchy;
                Kill(g, act);
                p?.children.Remove(g.tr);
            }
            else if (o is Transform)
                Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject instead.");
            else if (o is Component c)
            {
                KillComponent(c, c.go.activeInHierarchy);
                c.go.comps.Remove(c);
            }
            else
                o.destroyed = true;
        }
        static void Kill(GameObject g, bool act)
        {
            foreach (var c in g.comps.ToArray())
                KillComponent(c, act);
            foreach (var ch in g.tr.children.ToArray())
                Kill(ch.go, act && ch.go.active);
            g.destroyed = true;
        }
        static void KillComponent(Component c, bool act)
        {
            if (c.destroyed)
                return;
            if (c is MonoBehaviour mb)
                StopCoroutines(mb, null);
            if (c.awoken)
            {
                if (act && !(c is Behaviour b && !b.m_enabled))
                    Msg.Call(c, "OnDisable");
                Msg.Call(c, "OnDestroy");
            }
            c.destroyed = true;
        }
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                return null;
            if (owner.destroyed || !owner.go.activeInHierarchy || owner.go.isAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            routines.Add(co);
            co.Step();
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner, GameObject g)
        {
            foreach (var co in routines)
                if (ReferenceEquals(co.owner, owner) || ReferenceEquals(co.owner.go, g))
                    co.done = true;
        }
    }
    public class Time
    {
        internal static float frameDelta;
        public static float time { get { return (float)EngineHost.time; } }
        public static float deltaTime { get { return EngineHost.inFixed ? fixedDeltaTime : frameDelta; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// This advances by the fixed 1/60 frame step, not by wall-clock time as in Unity, so
        /// WaitForSecondsRealtime counts simulated frames.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)EngineHost.realtime; } }
        public static int frameCount { get; internal set; }
    }
    public class YieldInstruction
    {
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        int waitFrame = int.MinValue;
        double waitUntil;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
        internal void Step()
        {
            if (done)
                return;
            if (owner.destroyed || !owner.go.activeInHierarchy)
            {
                done = true;
                return;
            }
            if (wait is Coroutine w ? !w.done : Time.frameCount <= waitFrame || wait is WaitForSeconds && EngineHost.time < waitUntil - 1e-9)
                return;
            while (true)
            {
                var top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (done)
                    return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        done = true;
                        return;
                    }
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator sub)
                {
                    stack.Push(sub);
                    continue;
                }
                if (cur is Coroutine c && (c.done || ReferenceEquals(c, this)))
                    continue;
                wait = cur;
                waitFrame = Time.frameCount;
                if (cur is WaitForSeconds s)
                    waitUntil = EngineHost.time + s.seconds;
                return;
            }
        }
    }
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        object IEnumerator.Current { get { return null; } }
        bool IEnumerator.MoveNext() { return keepWaiting; }
        void IEnumerator.Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float seconds;
        double until = -1;
        public WaitForSecondsRealtime(float time) { seconds = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0)
                    until = EngineHost.realtime + seconds;
                if (EngineHost.realtime < until - 1e-9)
                    return true;
                until = -1;
                return false;
            }
        }
    }
    public class AsyncOperation : YieldInstruction
    {
    }
    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
    public class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
        /// <summary>
        /// Register has no Unity counterpart. Load and LoadAsync here only find assets stored by
        /// this call under the exact same path, instead of reading Resources folders.
        /// </summary>
        public static void Register(string path, Object asset) { registry[path] = asset; }
        public static T Load<T>(string path) where T : Object
        {
            registry.TryGetValue(path, out var o);
            return o as T;
        }
        /// <summary>
        /// The request comes back already holding its asset, where Unity loads it over later
        /// frames.
        /// </summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest { asset = Load<T>(path) }; }
    }
    public class Debug
    {
        /// <summary>
        /// Unity has no such list. Each message is also printed to the console and kept here, and
        /// once the list passes 2000 entries the oldest 1000 are dropped.
        /// </summary>
        public static readonly List<string> logs = new List<string>();
        static void Write(string prefix, object message)
        {
            var line = prefix + (message?.ToString() ?? "Null").Replace('\n', ' ').Replace('\r', ' ');
            Console.Out.WriteLine(line);
            logs.Add(line);
            if (logs.Count > 2000)
                logs.RemoveRange(0, 1000);
        }
        public static void Log(object message) { Write("[log] ", message); }
        public static void LogError(object message) { Write("[error] ", message); }
        public static void LogException(Exception exception)
        {
            var at = exception.StackTrace?.Split('\n')[0].Trim();
            Write("[exception] ", exception.GetType().Name + ": " + exception.Message + (at != null ? " " + at : ""));
        }
    }
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped here, while Unity keeps it in a public header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public class SelectionBaseAttribute : Attribute
    {
    }
    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }
    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }
    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeLoadType loadType;
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
    }
}
