// Stand-in for UnityEngine's Component, Behaviour, MonoBehaviour, Transform and RectTransform: the hierarchy and local/world space.
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go?.tr; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string tag) { return go.tag == tag; }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
    }
    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                    return;
                m_enabled = value;
                if (awoken && !destroyed && go.activeInHierarchy)
                    Msg.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { EngineHost.StopCoroutines(this, null); }
        public static void print(object message) { Debug.Log(message); }
    }
    public class Transform : Component
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        internal Transform m_parent;
        internal List<Transform> children = new List<Transform>();
        internal void Adopt(Transform old)
        {
            lp = old.lp;
            lr = old.lr;
            ls = old.ls;
            m_parent = old.m_parent;
            children = old.children;
            foreach (var c in children)
                c.m_parent = this;
            if ((object)m_parent != null)
                m_parent.children[m_parent.children.IndexOf(old)] = this;
        }
        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 position
        {
            get { return (object)m_parent == null ? lp : m_parent.TransformPoint(lp); }
            set { lp = (object)m_parent == null ? value : m_parent.Untransform(value); }
        }
        public Quaternion rotation
        {
            get { return (object)m_parent == null ? lr : m_parent.rotation * lr; }
            set { lr = (object)m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        /// <summary>
        /// This stub multiplies parent and local scale axis by axis and ignores rotation, whereas
        /// Unity derives lossyScale from the world matrix, so results can differ under rotated
        /// parents with non-uniform scale.
        /// </summary>
        public Vector3 lossyScale { get { return (object)m_parent == null ? ls : Vector3.Scale(m_parent.lossyScale, ls); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                var m = Matrix4x4.TRS(lp, lr, ls);
                return (object)m_parent == null ? m : m_parent.localToWorldMatrix * m;
            }
        }
        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public void Rotate(Vector3 eulers) { lr = Quaternion.Normalize(lr * Quaternion.Euler(eulers)); }
        public Vector3 TransformPoint(Vector3 p)
        {
            var v = lp + lr * Vector3.Scale(ls, p);
            return (object)m_parent == null ? v : m_parent.TransformPoint(v);
        }
        internal Vector3 Untransform(Vector3 w)
        {
            var p = Quaternion.Inverse(lr) * (((object)m_parent == null ? w : m_parent.Untransform(w)) - lp);
            return Div(p, ls);
        }
        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if ((object)p != null && p.destroyed)
                p = null;
            if (ReferenceEquals(p, m_parent))
                return;
            for (var a = p; (object)a != null; a = a.m_parent)
                if (ReferenceEquals(a, this))
                    return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool was = go.activeInHierarchy;
            m_parent?.children.Remove(this);
            m_parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                ls = (object)p == null ? ws : Div(ws, p.lossyScale);
            }
            go.ActiveChanged(was);
        }
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                Transform hit = null;
                foreach (var c in t.children)
                    if (!c.destroyed && c.go.m_name == part)
                    {
                        hit = c;
                        break;
                    }
                if ((object)hit == null)
                    return null;
                t = hit;
            }
            return t;
        }
    }
    public class RectTransform : Transform
    {
        /// <summary>
        /// These are plain fields in this stub, and setting them changes nothing else, whereas in
        /// Unity offsetMin and offsetMax are properties that also update the rect's size and
        /// anchored position.
        /// </summary>
        public Vector2 offsetMin;
        public Vector2 offsetMax;
    }
}
