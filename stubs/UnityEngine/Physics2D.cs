// Stand-in for UnityEngine's Physics2D: a plain axis-aligned step (gravity, forces, fixed joints, push-out, contact messages) and ray/box casts.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    /// <summary>
    /// Every collider takes part as the box returned by Aabb, and push-out only moves bodies along
    /// x or y. Unity resolves the real shapes, with friction and bounce.
    /// </summary>
    public class Physics2D
    {
        /// <summary>
        /// Gravity is fixed here, whereas in Unity it comes from the settable Physics2D.gravity.
        /// </summary>
        const float Skin = 0.01f, MaxMove = 0.05f, Gravity = -9.81f;
        class Entry
        {
            public Collider2D c;
            public Rigidbody2D rb;
            public Box box;
        }
        class Pair
        {
            public bool trigger;
            public Collider2D a, b;
            public GameObject aRbGo, bRbGo;
            public ContactPoint2D contact;
        }
        static Dictionary<(Collider2D, Collider2D), Pair> touching = new Dictionary<(Collider2D, Collider2D), Pair>();
        internal static void Step(float dt)
        {
            var all = new List<Entry>();
            foreach (var c in EngineHost.SceneComponents<Collider2D>())
                if (c.enabled) all.Add(new Entry { c = c, rb = c.attachedRigidbody, box = c.Aabb() });
            var bodies = new List<Rigidbody2D>(EngineHost.SceneComponents<Rigidbody2D>());
            foreach (var rb in bodies) rb.weldedTo = null;
            var joints = new List<(Joint2D, Rigidbody2D)>();
            // Every Joint2D acts here as a rigid weld that keeps the body at its first offset from
            // connectedBody, whatever the joint type. In Unity each joint type constrains the
            // bodies differently.
            foreach (var j in EngineHost.SceneComponents<Joint2D>())
            {
                var rb = j.GetComponent<Rigidbody2D>();
                j.force = default;
                if (!j.enabled || j.connectedBody == null || rb == null || rb == j.connectedBody)
                {
                    j.heldTo = null;
                    continue;
                }
                if (!ReferenceEquals(j.heldTo, j.connectedBody))
                {
                    j.heldTo = j.connectedBody;
                    j.heldOffset = rb.position - j.connectedBody.position;
                }
                rb.weldedTo = j.connectedBody;
                joints.Add((j, rb));
            }
            foreach (var rb in bodies)
            {
                if (!rb.isKinematic)
                {
                    rb.velocity = rb.velocity + (new Vector2(0f, Gravity * rb.gravityScale) + rb.force / rb.mass) * dt;
                    rb.force = default;
                }
                if (rb.weldedTo == null) Move(rb, rb.velocity * dt, all, !rb.isKinematic);
            }
            foreach (var (j, rb) in joints)
            {
                var v = j.connectedBody.velocity;
                j.force = (v - rb.velocity) * (rb.mass / dt);
                rb.velocity = v;
                Shift(rb, j.connectedBody.position + j.heldOffset - rb.position, all);
            }
            Contacts(all);
        }
        static void Shift(Rigidbody2D rb, Vector2 d, List<Entry> all)
        {
            if (d.x == 0f && d.y == 0f) return;
            rb.position = rb.position + d;
            foreach (var e in all)
                if (e.rb == rb) e.box.Shift(d.x, d.y);
        }
        static bool Welded(Rigidbody2D a, Rigidbody2D b) => a != null && b != null && (a.weldedTo == b || b.weldedTo == a);
        static void Move(Rigidbody2D rb, Vector2 d, List<Entry> all, bool resolve)
        {
            var mine = all.FindAll(e => e.rb == rb && !e.c.isTrigger);
            if (!resolve || mine.Count == 0)
            {
                Shift(rb, d, all);
                return;
            }
            var sweep = Box.Empty;
            foreach (var m in mine)
            {
                sweep.Add(new Vector3(m.box.x0 + Math.Min(d.x, 0f), m.box.y0 + Math.Min(d.y, 0f)));
                sweep.Add(new Vector3(m.box.x1 + Math.Max(d.x, 0f), m.box.y1 + Math.Max(d.y, 0f)));
            }
            var others = all.FindAll(o => o.rb != rb && !o.c.isTrigger && !Welded(rb, o.rb) && Overlap(o.box, sweep, -Skin, out _, out _));
            int n = Math.Max(1, (int)Math.Ceiling(Math.Max(Math.Abs(d.x), Math.Abs(d.y)) / MaxMove));
            var step = d / n;
            for (int i = 0; i < n; i++)
            {
                Shift(rb, step, all);
                foreach (var m in mine)
                    foreach (var o in others)
                    {
                        if (!Overlap(m.box, o.box, 0f, out float ox, out float oy)) continue;
                        bool onX = ox < oy;
                        float s = onX ? Math.Sign((m.box.x0 + m.box.x1) - (o.box.x0 + o.box.x1)) : Math.Sign((m.box.y0 + m.box.y1) - (o.box.y0 + o.box.y1));
                        if (s == 0f) s = 1f;
                        var push = onX ? new Vector2(ox * s, 0f) : new Vector2(0f, oy * s);
                        var ob = o.rb != null && o.rb.pushable ? o.rb : null;
                        Vector2 v = rb.velocity, w = ob != null ? ob.velocity : default;
                        float vn = onX ? v.x : v.y, wn = onX ? w.x : w.y;
                        if (ob != null)
                        {
                            Shift(rb, push / 2f, all);
                            Shift(ob, push / -2f, all);
                            if ((vn - wn) * s < 0f) vn = wn = (vn * rb.mass + wn * ob.mass) / (rb.mass + ob.mass);
                        }
                        else
                        {
                            Shift(rb, push, all);
                            if (vn * s < 0f) vn = 0f;
                        }
                        if (onX)
                        {
                            v.x = vn; w.x = wn;
                            if (step.x * s < 0f) step.x = 0f;
                        }
                        else
                        {
                            v.y = vn; w.y = wn;
                            if (step.y * s < 0f) step.y = 0f;
                        }
                        rb.velocity = v;
                        if (ob != null) ob.velocity = w;
                    }
            }
        }
        static bool Overlap(Box a, Box b, float margin, out float ox, out float oy)
        {
            ox = Math.Min(a.x1, b.x1) - Math.Max(a.x0, b.x0);
            oy = Math.Min(a.y1, b.y1) - Math.Max(a.y0, b.y0);
            return ox > margin && oy > margin;
        }
        static void Contacts(List<Entry> all)
        {
            foreach (var e in all)
                if (e.rb != null) e.box = e.c.Aabb();
            var now = new Dictionary<(Collider2D, Collider2D), Pair>();
            for (int i = 0; i < all.Count; i++)
            {
                var a = all[i];
                if (a.rb == null) continue;
                for (int k = 0; k < all.Count; k++)
                {
                    var b = all[k];
                    if (k == i || (b.rb != null && k < i) || b.rb == a.rb) continue;
                    bool trigger = a.c.isTrigger || b.c.isTrigger;
                    if (trigger ? !Overlap(a.box, b.box, 0f, out float ox, out float oy)
                        : !Overlap(a.box, b.box, -Skin, out ox, out oy) || Math.Max(ox, oy) <= 0f || Welded(a.rb, b.rb) || a.rb.isKinematic && (b.rb == null || b.rb.isKinematic))
                        continue;
                    bool onX = ox < oy;
                    float s = onX ? Math.Sign((a.box.x0 + a.box.x1) - (b.box.x0 + b.box.x1)) : Math.Sign((a.box.y0 + a.box.y1) - (b.box.y0 + b.box.y1));
                    if (s == 0f) s = 1f;
                    var p = new Pair { trigger = trigger, a = a.c, b = b.c, aRbGo = a.rb.gameObject, bRbGo = b.rb != null ? b.rb.gameObject : null };
                    p.contact.normal = onX ? new Vector2(s, 0f) : new Vector2(0f, s);
                    // There is a single contact point at the centre of the overlap box, while
                    // Unity reports the actual contact points, often two of them.
                    p.contact.point = new Vector2((Math.Max(a.box.x0, b.box.x0) + Math.Min(a.box.x1, b.box.x1)) / 2f, (Math.Max(a.box.y0, b.box.y0) + Math.Min(a.box.y1, b.box.y1)) / 2f);
                    now[(a.c, b.c)] = p;
                }
            }
            var old = touching;
            touching = now;
            foreach (var kv in old)
                if (!now.ContainsKey(kv.Key)) Send(kv.Value, "Exit");
            foreach (var kv in now)
                Send(kv.Value, old.ContainsKey(kv.Key) ? "Stay" : "Enter");
        }
        static void Send(Pair p, string phase)
        {
            if (p.trigger)
            {
                To(p.a.gameObject, p.aRbGo, "OnTrigger" + phase + "2D", p.b);
                To(p.b.gameObject, p.bRbGo, "OnTrigger" + phase + "2D", p.a);
                return;
            }
            var back = new ContactPoint2D { point = p.contact.point, normal = -p.contact.normal };
            To(p.a.gameObject, p.aRbGo, "OnCollision" + phase + "2D", new Collision2D(p.b, p.contact));
            To(p.b.gameObject, p.bRbGo, "OnCollision" + phase + "2D", new Collision2D(p.a, back));
        }
        static void To(GameObject go, GameObject rbGo, string message, object arg)
        {
            if (go != null) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            if (rbGo != null && !ReferenceEquals(rbGo, go)) rbGo.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = Cast(origin, 0f, 0f, direction, distance, layerMask);
            return hits.Count > 0 ? hits[0] : default;
        }
        /// <summary>
        /// angle is ignored, so the box is always cast unrotated, unlike Unity.
        /// </summary>
        public static int BoxCastNonAlloc(Vector2 origin, Vector2 size, float angle, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
        {
            var hits = Cast(origin, Math.Abs(size.x) / 2f, Math.Abs(size.y) / 2f, direction, distance, layerMask);
            int n = Math.Min(hits.Count, results.Length);
            hits.CopyTo(0, results, 0, n);
            return n;
        }
        static List<RaycastHit2D> Cast(Vector2 o, float hx, float hy, Vector2 dir, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            float len = dir.magnitude;
            if (len < 1e-6f) return hits;
            float dx = dir.x / len, dy = dir.y / len;
            foreach (var c in EngineHost.SceneComponents<Collider2D>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var b = c.Aabb();
                float tIn = float.NegativeInfinity, tOut = float.PositiveInfinity, nx = 0f, ny = 0f;
                if (!Slab(o.x, dx, b.x0 - hx, b.x1 + hx, ref tIn, ref tOut, ref nx, ref ny, true)
                    || !Slab(o.y, dy, b.y0 - hy, b.y1 + hy, ref tIn, ref tOut, ref nx, ref ny, false)
                    || tIn > tOut || tOut <= 0f || tIn > distance)
                    continue;
                if (tIn < 0f)
                {
                    tIn = 0f;
                    nx = -dx;
                    ny = -dy;
                }
                float px = o.x + dx * tIn, py = o.y + dy * tIn;
                hits.Add(new RaycastHit2D
                {
                    collider = c,
                    distance = tIn,
                    normal = new Vector2(nx, ny),
                    point = new Vector2(Math.Clamp(px, b.x0, b.x1), Math.Clamp(py, b.y0, b.y1))
                });
            }
            hits.Sort((p, q) => p.distance.CompareTo(q.distance));
            return hits;
        }
        static bool Slab(float o, float d, float lo, float hi, ref float tIn, ref float tOut, ref float nx, ref float ny, bool isX)
        {
            if (Math.Abs(d) < 1e-9f) return o >= lo && o <= hi;
            float t0 = (lo - o) / d, t1 = (hi - o) / d;
            if (t0 > t1) (t0, t1) = (t1, t0);
            if (t0 > tIn)
            {
                tIn = t0;
                nx = isX ? -Math.Sign(d) : 0f;
                ny = isX ? 0f : -Math.Sign(d);
            }
            tOut = Math.Min(tOut, t1);
            return true;
        }
    }
}
