// Stand-in for Unity's 2D physics (UnityEngine), at its plainest: box colliders, bodies that fall
// and stop against solid boxes, collision and trigger messages. No joints; a body free to rotate
// turns about its parent when a body walks into it sideways.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezeRotation = 4 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1;
        public RigidbodyConstraints2D constraints { get; set; }
        internal Vector2 force;
        public void AddForce(Vector2 f) => force += f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D rb) return rb;
                return null;
            }
        }
        internal virtual Vector2 Size => Vector2.zero;
        internal (Vector2 min, Vector2 max) Box
        {
            get
            {
                // The box is always axis-aligned at the object's position, ignoring rotation and
                // any collider offset, unlike Unity, whose collider shapes turn with the object
                // and shift by their offset.
                Vector3 s = transform.lossyScale;
                Vector2 c = transform.position;
                Vector2 half = new Vector2(Size.x * Math.Abs(s.x), Size.y * Math.Abs(s.y)) / 2;
                return (c - half, c + half);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        internal override Vector2 Size => size;
    }

    public struct ContactPoint2D
    {
        public Vector2 normal { get; internal set; }
    }

    public class Collision2D
    {
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> triggering = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step(float dt)
        {
            var all = Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>())
                .Where(c => c.enabled && !c.destroyed).ToList();
            var normals = new Dictionary<(Collider2D, Collider2D), Vector2>();
            foreach (var rb in Engine.AllObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(r => r != null).ToList())
            {
                // Force is added straight to velocity with no mass, unlike Unity, which divides a
                // force by the body's mass.
                Vector2 v = rb.velocity + (gravity * rb.gravityScale + rb.force) * dt;
                rb.force = Vector2.zero;
                rb.velocity = v;
                rb.transform.position += (Vector3)(v * dt);
                var own = all.Where(c => !c.isTrigger && c.attachedRigidbody == rb).ToList();
                foreach (var mine in own)
                    foreach (var other in all.Where(o => !o.isTrigger && o.attachedRigidbody != rb))
                    {
                        var a = mine.Box; var b = other.Box;
                        float right = b.max.x - a.min.x, left = a.max.x - b.min.x, up = b.max.y - a.min.y, down = a.max.y - b.min.y;
                        if (right <= 0 || left <= 0 || up <= 0 || down <= 0) continue;
                        float m = Math.Min(Math.Min(right, left), Math.Min(up, down));
                        Vector2 n = m == up ? new Vector2(0, 1) : m == down ? new Vector2(0, -1) : m == right ? new Vector2(1, 0) : new Vector2(-1, 0);
                        rb.transform.position += (Vector3)(n * m);
                        if (n.y != 0 && rb.velocity.y * n.y < 0) rb.velocity = new Vector2(rb.velocity.x, 0);
                        if (n.x != 0 && rb.velocity.x * n.x < 0)
                        {
                            if (other.attachedRigidbody is Rigidbody2D free && (free.constraints & RigidbodyConstraints2D.FreezeRotation) == 0) Turn(free.transform, rb.velocity.x * dt);
                            rb.velocity = new Vector2(0, rb.velocity.y);
                        }
                        normals[(mine, other)] = n;
                    }
            }
            var nowTouching = new HashSet<(Collider2D, Collider2D)>(normals.Keys);
            var nowTriggering = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = 0; j < all.Count; j++)
                {
                    var a = all[i]; var b = all[j];
                    if (i == j || !(a.isTrigger || b.isTrigger) || a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
                    var x = a.Box; var y = b.Box;
                    if (x.min.x < y.max.x && y.min.x < x.max.x && x.min.y < y.max.y && y.min.y < x.max.y) nowTriggering.Add((a, b));
                }
            Dispatch(touching, nowTouching, "OnCollision", p => new Collision2D { contacts = new[] { new ContactPoint2D { normal = normals.TryGetValue(p, out var n) ? n : Vector2.zero } } }, true);
            Dispatch(triggering, nowTriggering, "OnTrigger", p => p.Item2, false);
            touching = nowTouching;
            triggering = nowTriggering;
        }

        /// <summary>Turns a body about its parent by the arc that a sideways push of dx makes, up to lying flat.</summary>
        static void Turn(Transform body, float dx)
        {
            float z = body.localRotation.eulerAngles.z;
            z = (z > 180 ? z - 360 : z) - dx / body.localPosition.magnitude * 180 / (float)Math.PI;
            body.localRotation = Quaternion.Euler(0, 0, Math.Clamp(z, -90, 90));
        }

        /// <summary>Sends Enter, Stay and Exit to the first collider's object; trigger pairs come in both orders.</summary>
        static void Dispatch(HashSet<(Collider2D, Collider2D)> before, HashSet<(Collider2D, Collider2D)> now, string prefix,
            Func<(Collider2D, Collider2D), object> arg, bool both)
        {
            void Send((Collider2D, Collider2D) p, string phase)
            {
                if (p.Item1.destroyed || p.Item2.destroyed) return;
                foreach (var c in p.Item1.gameObject.components.ToList())
                    if (c is MonoBehaviour mb && mb.enabled) Engine.Send(c, prefix + phase + "2D", arg(p));
                if (both && !p.Item2.destroyed)
                {
                    foreach (var c in p.Item2.gameObject.components.ToList())
                        if (c is MonoBehaviour mb && mb.enabled) Engine.Send(c, prefix + phase + "2D", new Collision2D { contacts = new ContactPoint2D[0] });
                }
            }
            foreach (var p in now) Send(p, before.Contains(p) ? "Stay" : "Enter");
            foreach (var p in before.Where(p => !now.Contains(p))) Send(p, "Exit");
        }
    }
}
