// Stand-in for UnityEngine's 2D physics components and values: Rigidbody2D, Collider2D (Box, Circle, Polygon), Joint2D/FixedJoint2D, Collision2D, ContactPoint2D, RaycastHit2D, ForceMode2D, LayerMask.
using System;
namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's 2D physics types as plain data: a rigidbody keeps velocity and a summed
    /// force, each collider works out a world-space axis-aligned bounding box from its transform,
    /// and joints keep internal fields that nothing in these types updates.
    /// </summary>
    public enum ForceMode2D { Force }
    public struct LayerMask
    {
        static readonly string[] names = new string[32];
        static LayerMask() { names[0] = "Default"; }
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        public static void SetLayerName(int layer, string name) => names[layer] = name;
        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
    }
    public struct ContactPoint2D
    {
        public Vector2 point;
        public Vector2 normal;
    }
    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
        public float distance;
    }
    public class Collision2D
    {
        readonly ContactPoint2D[] contacts;
        internal Collision2D(Collider2D other, ContactPoint2D contact)
        {
            collider = other;
            contacts = new[] { contact };
        }
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public ContactPoint2D GetContact(int index) => contacts[index];
        public int GetContacts(ContactPoint2D[] results)
        {
            int n = Math.Min(results.Length, contacts.Length);
            Array.Copy(contacts, results, n);
            return n;
        }
    }
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool isKinematic;
        internal Vector2 force;
        internal Rigidbody2D weldedTo;
        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
        public float rotation
        {
            get => transform.eulerAngles.z;
            set => transform.rotation = Quaternion.Euler(0f, 0f, value);
        }
        /// <summary>
        /// The mode argument is ignored, and each call only adds to the internal force sum, which
        /// nothing here turns into velocity, unlike Unity, where the physics step moves the body.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => this.force += force;
        internal bool pushable => !isKinematic && weldedTo == null;
    }
    internal struct Box
    {
        public float x0, y0, x1, y1;
        public static readonly Box Empty = new Box { x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue };
        public void Add(Vector3 p)
        {
            x0 = Math.Min(x0, p.x); y0 = Math.Min(y0, p.y);
            x1 = Math.Max(x1, p.x); y1 = Math.Max(y1, p.y);
        }
        public void Shift(float dx, float dy) { x0 += dx; x1 += dx; y0 += dy; y1 += dy; }
    }
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
        internal virtual Box Aabb()
        {
            var b = Box.Empty;
            b.Add(transform.TransformPoint(offset));
            return b;
        }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        internal override Box Aabb()
        {
            var b = Box.Empty;
            for (int i = 0; i < 4; i++)
                b.Add(transform.TransformPoint(new Vector3(offset.x + ((i & 1) == 0 ? -0.5f : 0.5f) * size.x, offset.y + (i < 2 ? -0.5f : 0.5f) * size.y, 0f)));
            return b;
        }
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Box Aabb()
        {
            Vector3 c = transform.TransformPoint(offset), s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            return new Box { x0 = c.x - r, y0 = c.y - r, x1 = c.x + r, y1 = c.y + r };
        }
    }
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
        internal override Box Aabb()
        {
            if (points == null || points.Length == 0) return base.Aabb();
            var b = Box.Empty;
            foreach (var p in points) b.Add(transform.TransformPoint(p + offset));
            return b;
        }
    }
    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        internal Vector2 force;
        internal Rigidbody2D heldTo;
        internal Vector2 heldOffset;
        public Vector2 reactionForce => force;
    }
    public class FixedJoint2D : Joint2D
    {
    }
}
