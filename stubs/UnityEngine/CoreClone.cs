// Stand-in for Unity's Instantiate: clones a GameObject hierarchy, copying game script fields by the serializer's rules and engine components whole.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine
{
    static class Cloner
    {
        static readonly Assembly stubs = typeof(Object).Assembly;
        static readonly Dictionary<Type, (FieldInfo f, bool game)[]> fieldCache = new Dictionary<Type, (FieldInfo, bool)[]>();
        static readonly Dictionary<Type, bool> serializable = new Dictionary<Type, bool>();
        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        internal static Object Clone(Object original, Transform parent, bool world, Vector3 pos, Quaternion rot)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.go;
            if ((object)src == null)
            {
                // Objects that are neither GameObjects nor components get only a shallow
                // MemberwiseClone in this stub, so reference-typed fields such as lists stay
                // shared with the original, whereas Unity's Instantiate copies their serialized
                // data into new instances.
                var o = (Object)memberwise.Invoke(original, null);
                o.instanceId = new Object().instanceId;
                o.m_name += "(Clone)";
                return o;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<Component>();
            bool was = EngineHost.cloning;
            EngineHost.cloning = true;
            GameObject root;
            try
            {
                root = Build(src, map, pairs);
                foreach (var c in pairs)
                {
                    var d = (Component)map[c];
                    if (c is Transform st)
                    {
                        var dt = (Transform)d;
                        dt.lp = st.lp;
                        dt.lr = st.lr;
                        dt.ls = st.ls;
                    }
                    if (c is Behaviour sb)
                        ((Behaviour)d).m_enabled = sb.m_enabled;
                    CopyFields(c, d, c.GetType(), map, 0);
                }
                root.m_name = src.m_name + "(Clone)";
                var rt = root.tr;
                if (parent != null)
                    rt.SetParent(parent, false);
                if (world)
                {
                    rt.position = pos;
                    rt.rotation = rot;
                }
                else if (parent == null)
                {
                    rt.position = src.tr.position;
                    rt.rotation = src.tr.rotation;
                }
            }
            finally
            {
                EngineHost.cloning = was;
            }
            if (!root.isAsset && !was && root.activeInHierarchy)
                EngineHost.Activate(root);
            return original is GameObject ? root : (Object)map[original];
        }
        static GameObject Build(GameObject src, Dictionary<object, object> map, List<Component> pairs)
        {
            var g = new GameObject(src.m_name) { tag = src.tag, layer = src.layer, active = src.active };
            map[src] = g;
            foreach (var c in src.comps)
            {
                if (c.destroyed)
                    continue;
                map[c] = c is Transform && c.GetType() == g.tr.GetType() ? g.tr : g.AddComponent(c.GetType());
                pairs.Add(c);
            }
            foreach (var ch in src.tr.children)
            {
                if (ch.destroyed)
                    continue;
                var cg = Build(ch.go, map, pairs);
                cg.tr.m_parent = g.tr;
                g.tr.children.Add(cg.tr);
            }
            return g;
        }
        static (FieldInfo f, bool game)[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var r))
                return r;
            var l = new List<(FieldInfo, bool)>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            {
                bool game = t.Assembly != stubs;
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!game || !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
                        l.Add((f, game));
            }
            return fieldCache[type] = l.ToArray();
        }
        static bool Serializable(Type t)
        {
            if (serializable.TryGetValue(t, out var r))
                return r;
            serializable[t] = false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                r = true;
            else if (t.IsArray)
                r = t.GetArrayRank() == 1 && Item(t.GetElementType());
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                r = Item(t.GetGenericArguments()[0]);
            else if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType)
                r = false;
            else if (t.Assembly == stubs)
                r = t.IsValueType || t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
            else
                r = t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false);
            return serializable[t] = r;
        }
        static bool Item(Type t) { return !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && Serializable(t); }
        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            foreach (var (f, game) in Fields(type))
                if (Convert(f.GetValue(src), f.FieldType, game, map, depth, out var v))
                    f.SetValue(dst, v);
        }
        static bool Convert(object v, Type ft, bool game, Dictionary<object, object> map, int depth, out object r)
        {
            r = v;
            if (v == null)
            {
                if (!game || depth > 7)
                    return true;
                if (ft == typeof(string))
                    r = "";
                else if (ft.IsArray)
                    r = Array.CreateInstance(ft.GetElementType(), 0);
                else if (ft.IsGenericType)
                    r = Activator.CreateInstance(ft);
                else if (!typeof(Object).IsAssignableFrom(ft) && !ft.IsValueType)
                    r = Deep(Activator.CreateInstance(ft, true), game, map, depth);
                return true;
            }
            if (v is Object o)
            {
                if (map.TryGetValue(o, out var m))
                    r = m;
                return true;
            }
            var t = v.GetType();
            if (t.IsValueType || v is string)
                return true;
            if (v is Delegate)
                return !game;
            if (v is Array a)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    if (Convert(a.GetValue(i), t.GetElementType(), game, map, depth + 1, out var e))
                        n.SetValue(e, i);
                r = n;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v)
                    n.Add(Convert(x, t.GetGenericArguments()[0], game, map, depth + 1, out var e) ? e : null);
                r = n;
                return true;
            }
            if (!game && v is IDictionary d)
            {
                var n = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry x in d)
                {
                    Convert(x.Key, typeof(object), false, map, depth + 1, out var k);
                    Convert(x.Value, typeof(object), false, map, depth + 1, out var e);
                    n[k] = e;
                }
                r = n;
                return true;
            }
            if (game ? Serializable(t) && depth <= 7 : t.Assembly == stubs && !t.IsAbstract)
                r = Deep(v, game, map, depth);
            return true;
        }
        static object Deep(object v, bool game, Dictionary<object, object> map, int depth)
        {
            if (!game && map.TryGetValue(v, out var done))
                return done;
            var n = Activator.CreateInstance(v.GetType(), true);
            if (!game)
                map[v] = n;
            CopyFields(v, n, v.GetType(), map, depth + 1);
            return n;
        }
    }
}
