// Stand-in for UnityEngine's Object and GameObject: fake null, names, Instantiate/Destroy, components, activation, tags, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public class Object
    {
        static int nextId;
        internal int instanceId = ++nextId;
        internal bool destroyed;
        internal string m_name = "";
        public string name
        {
            get { var c = this as Component; return (object)c != null && (object)c.go != null ? c.go.m_name : m_name; }
            set { var c = this as Component; if ((object)c != null && (object)c.go != null) c.go.m_name = value; else m_name = value; }
        }
        public int GetInstanceID() { return instanceId; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, false, default, default); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, false, default, default); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, true, position, rotation); }
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj != null) EngineHost.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (obj != null) EngineHost.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.go;
            // This only sets a flag, whereas Unity also moves the object's root into a separate
            // scene that outlives scene loads.
            if ((object)go != null) go.dontDestroy = true;
        }
    }
    public class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool isAsset, dontDestroy, active = true;
        /// <summary>
        /// This is a plain field that takes any string, while Unity only accepts tags defined in
        /// the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public GameObject(string name)
        {
            m_name = name;
            isAsset = EngineHost.assetMode;
            if (!isAsset)
                EngineHost.objects.Add(this);
            AddComponent(typeof(Transform));
        }
        public Transform transform { get { return tr; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && ((object)tr.m_parent == null || tr.m_parent.go.activeInHierarchy); } }
        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool was = activeInHierarchy;
            active = value;
            ActiveChanged(was);
        }
        internal void ActiveChanged(bool was)
        {
            if (isAsset || destroyed || EngineHost.cloning || was == activeInHierarchy)
                return;
            if (was)
                EngineHost.Deactivate(this);
            else
                EngineHost.Activate(this);
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            if (c is Transform t)
            {
                if ((object)tr != null)
                {
                    if (tr.GetType() == type)
                        return tr;
                    t.Adopt(tr);
                    comps[comps.IndexOf(tr)] = t;
                    if (!isAsset)
                        EngineHost.comps[EngineHost.comps.IndexOf(tr)] = t;
                    tr.destroyed = true;
                    tr = t;
                    return t;
                }
                tr = t;
            }
            comps.Add(c);
            if (!isAsset)
            {
                EngineHost.comps.Add(c);
                if (!EngineHost.cloning && activeInHierarchy)
                    EngineHost.Awaken(c);
            }
            return c;
        }
        public T GetComponent<T>()
        {
            foreach (var c in comps)
                if (!c.destroyed && c is T t)
                    return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in comps)
                if (!c.destroyed && type.IsInstanceOfType(c))
                    return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var r = new List<T>();
            foreach (var c in comps)
                if (!c.destroyed && c is T t)
                    r.Add(t);
            return r.ToArray();
        }
        public T GetComponentInChildren<T>()
        {
            var r = new List<T>();
            Collect(r, true);
            return r.Count > 0 ? r[0] : default;
        }
        public T[] GetComponentsInChildren<T>()
        {
            var r = new List<T>();
            Collect(r, false);
            return r.ToArray();
        }
        void Collect<T>(List<T> r, bool first)
        {
            if (!activeInHierarchy)
                return;
            foreach (var c in comps)
                if (!c.destroyed && c is T t)
                {
                    r.Add(t);
                    if (first)
                        return;
                }
            foreach (var ch in tr.children)
            {
                ch.go.Collect(r, first);
                if (first && r.Count > 0)
                    return;
            }
        }
        public bool CompareTag(string tag) { return this.tag == tag; }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (destroyed || isAsset || !activeInHierarchy)
                return;
            bool any = false;
            foreach (var c in comps.ToArray())
            {
                if (c.destroyed)
                    continue;
                var m = Msg.Find(c.GetType(), methodName, value);
                if (m == null)
                    continue;
                any = true;
                Msg.Invoke(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + m_name + ")");
        }
        /// <summary>
        /// This only matches the whole name exactly, whereas Unity's Find also accepts a path with
        /// '/' that walks down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var g in EngineHost.objects)
                if (!g.destroyed && g.m_name == name && g.activeInHierarchy)
                    return g;
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var g in EngineHost.objects)
                if (!g.destroyed && g.tag == tag && g.activeInHierarchy)
                    return g;
            return null;
        }
    }
    static class Msg
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
        static MethodInfo[] All(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var r))
                return r;
            var l = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                        l.Add(m);
            return cache[(type, name)] = l.ToArray();
        }
        internal static MethodInfo Get(Type type, string name)
        {
            foreach (var m in All(type, name))
                if (m.GetParameters().Length == 0)
                    return m;
            return null;
        }
        internal static MethodInfo Find(Type type, string name, object value)
        {
            MethodInfo none = null;
            foreach (var m in All(type, name))
            {
                var ps = m.GetParameters();
                if (ps.Length == 0)
                    none ??= m;
                else if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))
                    return m;
            }
            return none;
        }
        internal static void Call(Component c, string name)
        {
            var m = Get(c.GetType(), name);
            if (m != null)
                Invoke(c, m, null);
        }
        internal static void Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
